// Stand-in for UnityEngine.RectTransform and RectTransformUtility (Unity engine): a Transform with a size.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        // centred on its pivot
        public Rect rect => new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y);
    }

    public static class RectTransformUtility
    {
        // Without a camera the screen point is taken on the rectangle's plane; with one, the camera's ray meets that plane.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 world = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            if (cam != null)
            {
                Ray ray = cam.ScreenPointToRay(screenPoint);
                Vector3 normal = rect.rotation * Vector3.back;
                float den = Vector3.Dot(ray.direction, normal);
                if (Mathf.Abs(den) < 1e-6f) return false;
                float t = Vector3.Dot(rect.position - ray.origin, normal) / den;
                if (t < 0f) return false;
                world = ray.GetPoint(t);
            }
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }
}
