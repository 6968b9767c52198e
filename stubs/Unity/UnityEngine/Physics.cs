// Stands in for UnityEngine.Physics: Linecast against enabled BoxColliders (axis-aligned, rotation ignored), nearest hit.
using System;

namespace UnityEngine
{
    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Linecast(start, end, out hit, layerMask);
        }

        // Boxes on objects active in the hierarchy, enabled, on a layer in the mask; a box containing start is not reported.
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default(RaycastHit);
            float best = float.MaxValue;
            Vector3 d = end - start;
            for (int k = 0; k < Engine.colliders.Count; k++)
            {
                Collider c = Engine.colliders[k];
                if (!(c is BoxCollider box) || c.destroyed || !c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0 || !c.gameObject.activeInHierarchy) continue;
                Transform t = c.transform;
                Vector3 s = t.lossyScale, ctr = t.position + Vector3.Scale(s, box.center);
                Vector3 half = Vector3.Scale(s, box.size) * 0.5f;
                // A box of zero depth is treated as unbounded along z here, while Unity keeps it a
                // flat box.
                half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), box.size.z == 0 ? float.PositiveInfinity : Math.Abs(half.z));
                Vector3 min = ctr - half, max = ctr + half;
                if (Inside(start, min, max)) continue;
                float t0 = 0, t1 = 1;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    if (Math.Abs(d[i]) < 1e-12f) { miss = start[i] < min[i] || start[i] > max[i]; continue; }
                    float a = (min[i] - start[i]) / d[i], b = (max[i] - start[i]) / d[i];
                    if (a > b) { float x = a; a = b; b = x; }
                    t0 = Math.Max(t0, a); t1 = Math.Min(t1, b);
                    miss = t0 > t1;
                }
                if (miss || t0 >= best) continue;
                best = t0;
                // The normal is left at zero in this stub, while Unity sets it to the surface
                // normal at the hit point.
                hitInfo = new RaycastHit { point = start + d * t0, distance = d.magnitude * t0, collider = c };
            }
            return hitInfo.collider != null;
        }

        static bool Inside(Vector3 p, Vector3 min, Vector3 max)
        {
            return p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z >= min.z && p.z <= max.z;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody rigidbody { get { return collider != null ? collider.GetComponent<Rigidbody>() : null; } }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool isTrigger;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic, useGravity = true;
        public Vector3 velocity;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }
}
