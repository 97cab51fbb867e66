// Stand-in for UnityEngine.Camera and UnityEngine.Screen (Unity engine): perspective projection from the camera's transform.
using System;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Settable fixed fields here, unlike Unity's read-only display size.
        /// </summary>
        public static int width = 1080, height = 1920;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public RenderTexture targetTexture;

        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Object o in Lifecycle.Find(typeof(Camera)))
                {
                    var c = (Camera)o;
                    if (!c.enabled) continue;
                    if (c.CompareTag("MainCamera")) return c;
                    if (first == null) first = c;
                }
                // With no enabled MainCamera-tagged camera this gives the first enabled one, where
                // Unity gives null.
                return first;
            }
        }

        float TanHalf { get { return (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0); } }
        float Aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float z = l.z == 0f ? 1e-6f : l.z;
            return new Vector3((l.x / (z * TanHalf * Aspect) + 1f) * 0.5f * Screen.width, (l.y / (z * TanHalf) + 1f) * 0.5f * Screen.height, l.z);
        }

        public Ray ScreenPointToRay(Vector3 s)
        {
            var d = new Vector3((2f * s.x / Screen.width - 1f) * TanHalf * Aspect, (2f * s.y / Screen.height - 1f) * TanHalf, 1f);
            return new Ray(transform.position, transform.rotation * d);
        }

        public void Render() { }
    }
}
