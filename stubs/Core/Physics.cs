// Stand-in for UnityEngine.Physics, Collider, BoxCollider and RaycastHit (Unity engine): raycasts and trigger overlaps on world-space boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        internal bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger;
        internal virtual bool WorldBox(out Vector3 min, out Vector3 max) { min = max = Vector3.zero; return false; }
        internal bool Live { get { return m_Enabled && !m_Destroyed && gameObject.activeInHierarchy; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// Returns the axis-aligned bounds of the eight transformed corners, so a rotated box is
        /// tested as its larger enclosing box, unlike Unity's oriented box.
        /// </summary>
        internal override bool WorldBox(out Vector3 min, out Vector3 max)
        {
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 c = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                Vector3 w = transform.TransformPoint(c);
                min = Vector3.Min(min, w);
                max = Vector3.Max(max, w);
            }
            return true;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        internal static readonly List<Collider> s_All = new List<Collider>();
        static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders()
        {
            s_All.RemoveAll(c => c.m_Destroyed);
            return s_All.FindAll(c => c.Live);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            float best = maxDistance;
            Vector3 o = ray.origin, d = ray.direction;
            foreach (Collider c in Colliders())
            {
                if (!c.WorldBox(out Vector3 min, out Vector3 max)) continue;
                // Starting the interval at 0 means a ray whose origin lies inside a box hits it at
                // distance 0, whereas Unity ignores colliders the ray starts inside.
                float t0 = 0f, t1 = best;
                bool miss = false;
                for (int a = 0; a < 3 && !miss; a++)
                {
                    float oa = a == 0 ? o.x : a == 1 ? o.y : o.z, da = a == 0 ? d.x : a == 1 ? d.y : d.z;
                    float lo = a == 0 ? min.x : a == 1 ? min.y : min.z, hi = a == 0 ? max.x : a == 1 ? max.y : max.z;
                    if (Math.Abs(da) < 1e-8f) { miss = oa < lo || oa > hi; continue; }
                    float n = (lo - oa) / da, f = (hi - oa) / da;
                    if (n > f) { float s = n; n = f; f = s; }
                    t0 = Math.Max(t0, n);
                    t1 = Math.Min(t1, f);
                    miss = t0 > t1;
                }
                if (miss || t0 > best || (hitInfo.collider != null && t0 == best)) continue;
                best = t0;
                hitInfo = new RaycastHit { collider = c, point = ray.GetPoint(t0), distance = t0 };
            }
            return hitInfo.collider != null;
        }

        /// <summary>
        /// Only OnTriggerEnter is sent, and no Rigidbody is needed; Unity requires one and also
        /// sends OnTriggerStay and OnTriggerExit.
        /// </summary>
        internal static void CheckTriggers()
        {
            var boxes = new List<(Collider c, Vector3 min, Vector3 max, int k)>();
            foreach (Collider c in Colliders()) if (c.WorldBox(out Vector3 min, out Vector3 max)) boxes.Add((c, min, max, boxes.Count));
            var now = new HashSet<(Collider, Collider)>();
            boxes.Sort((p, q) => p.min.x != q.min.x ? p.min.x.CompareTo(q.min.x) : p.k.CompareTo(q.k));
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count && boxes[j].min.x <= boxes[i].max.x; j++)
                {
                    var a = boxes[i];
                    var b = boxes[j];
                    if (!a.c.isTrigger && !b.c.isTrigger || a.c.gameObject == b.c.gameObject) continue;
                    if (a.min.y > b.max.y || b.min.y > a.max.y || a.min.z > b.max.z || b.min.z > a.max.z) continue;
                    now.Add(a.k < b.k ? (a.c, b.c) : (b.c, a.c));
                }
            var entered = new List<(Collider, Collider)>();
            foreach (var p in now) if (!s_Touching.Contains(p)) entered.Add(p);
            s_Touching = now;
            foreach (var (a, b) in entered)
            {
                Tell(a, b);
                Tell(b, a);
            }
        }

        static void Tell(Collider self, Collider other)
        {
            if (self.m_Destroyed || other.m_Destroyed) return;
            foreach (Component c in self.gameObject.m_Components.ToArray())
                if (c is MonoBehaviour m && m.m_Awoken && !m.m_Destroyed) Lifecycle.Send(m, "OnTriggerEnter", other);
        }
    }
}
