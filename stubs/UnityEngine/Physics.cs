// Stand-in for Unity's Physics and colliders (UnityEngine): ray casts against the colliders' world-space
// bounding boxes with layer masks; no rigid bodies, no simulation.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        // The collider's shape as a box in its transform's local space.
        internal virtual Bounds LocalBounds
        {
            get { return new Bounds(Vector3.zero, Vector3.one); }
        }

        // World-space axis-aligned box around the collider's shape (follows position, rotation and scale).
        public Bounds bounds
        {
            get { return Renderer.TransformBounds(transform, LocalBounds); }
        }
    }

    public class BoxCollider : Collider
    {
        Vector3 m_center = Vector3.zero;
        Vector3 m_size = Vector3.one;

        public Vector3 size
        {
            get { return m_size; }
            set { m_size = value; }
        }

        internal override Bounds LocalBounds
        {
            get { return new Bounds(m_center, m_size); }
        }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        // The nearest enabled collider on an active object of a layer in layerMask whose box the ray enters
        // within maxDistance. A ray starting inside a box does not hit it (as with Unity's convex colliders).
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            float best = maxDistance;
            foreach (Collider c in LiveColliders(layerMask))
            {
                float dist;
                Vector3 normal;
                if (!IntersectBox(c.bounds, ray, out dist, out normal))
                    continue;
                if (dist > best || (found && dist == best))
                    continue;
                best = dist;
                hitInfo = MakeHit(c, ray, dist, normal);
                found = true;
            }
            return found;
        }

        static IEnumerable<Collider> LiveColliders(int layerMask)
        {
            foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
            {
                Collider c = o as Collider;
                if (c == null || !c.enabled || !c.gameObject.activeInHierarchy)
                    continue;
                int layer = c.gameObject.layer;
                if (layer < 0 || layer > 31 || (layerMask & (1 << layer)) == 0)
                    continue;
                yield return c;
            }
        }

        internal static RaycastHit MakeHit(Collider c, Ray ray, float dist, Vector3 normal)
        {
            RaycastHit hit = new RaycastHit();
            hit.point = ray.origin + ray.direction * dist;
            hit.normal = normal;
            hit.distance = dist;
            hit.collider = c;
            return hit;
        }

        // Slab test; dist is where the ray enters the box, normal the face it enters through.
        internal static bool IntersectBox(Bounds b, Ray ray, out float dist, out Vector3 normal)
        {
            dist = 0f;
            normal = Vector3.zero;
            Vector3 o = ray.origin, d = ray.direction, min = b.min, max = b.max;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1;
            float sign = 0f;
            for (int i = 0; i < 3; i++)
            {
                float oi = o[i], di = d[i], lo = min[i], hi = max[i];
                if (Mathf.Abs(di) < 1e-12f)
                {
                    if (oi < lo || oi > hi)
                        return false;
                    continue;
                }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                float s = -1f;
                if (t1 > t2)
                {
                    float tmp = t1; t1 = t2; t2 = tmp;
                    s = 1f;
                }
                if (t1 > tmin)
                {
                    tmin = t1;
                    axis = i;
                    sign = s;
                }
                if (t2 < tmax)
                    tmax = t2;
                if (tmin > tmax)
                    return false;
            }
            if (axis < 0 || tmin < 0f)
                return false;
            dist = tmin;
            Vector3 n = Vector3.zero;
            n[axis] = sign;
            normal = n;
            return true;
        }
    }
}
