// Stand-in for Unity's 3D physics queries: colliders as boxes in their transform's space, Raycast and OverlapSphere, layers, world bounds for trigger contacts. No simulation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// A component in Unity; a Behaviour here for its enabled flag. Without a shape it is never hit.
    public class Collider : Behaviour
    {
        private bool m_IsTrigger;

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        internal virtual bool Raycast(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            return false;
        }

        internal virtual bool OverlapsSphere(Vector3 center, float radius)
        {
            return false;
        }

        /// The world axis-aligned box around the shape; false without a shape.
        internal virtual bool WorldBounds(out Bounds bounds)
        {
            bounds = default;
            return false;
        }
    }

    /// A box of size around center in the object's local space, so it turns and scales with the
    /// transform as in Unity.
    public class BoxCollider : Collider
    {
        private Vector3 m_Center;
        private Vector3 m_Size = Vector3.one;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        private float[] HalfSize()
        {
            return new[] { Mathf.Abs(m_Size.x) * 0.5f, Mathf.Abs(m_Size.y) * 0.5f, Mathf.Abs(m_Size.z) * 0.5f };
        }

        /// Slabs in local space; t along the unit world ray is the world distance. A ray that starts
        /// inside the box does not hit it, as in Unity.
        internal override bool Raycast(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            Matrix4x4 toLocal = transform.worldToLocalMatrix;
            if (toLocal.m33 == 0f)
            {
                return false;
            }
            Vector3 o = toLocal.MultiplyPoint3x4(ray.origin) - m_Center;
            Vector3 d = toLocal.MultiplyVector(ray.direction);
            float[] origin = { o.x, o.y, o.z }, direction = { d.x, d.y, d.z }, half = HalfSize();
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(direction[i]) < 1e-12f)
                {
                    if (origin[i] < -half[i] || origin[i] > half[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (-half[i] - origin[i]) / direction[i];
                float t2 = (half[i] - origin[i]) / direction[i];
                if (t1 > t2)
                {
                    (t1, t2) = (t2, t1);
                }
                if (t1 > enter)
                {
                    enter = t1;
                    axis = i;
                }
                exit = Math.Min(exit, t2);
            }
            if (axis < 0 || enter > exit || enter < 0f || enter > maxDistance)
            {
                return false;
            }
            hit = new RaycastHit(this, enter);
            return true;
        }

        /// The closest point of the box, found in local space, within radius in world space.
        internal override bool OverlapsSphere(Vector3 center, float radius)
        {
            Matrix4x4 toLocal = transform.worldToLocalMatrix;
            if (toLocal.m33 == 0f)
            {
                return false;
            }
            Vector3 p = toLocal.MultiplyPoint3x4(center) - m_Center;
            float[] half = HalfSize();
            var closest = new Vector3(Mathf.Clamp(p.x, -half[0], half[0]), Mathf.Clamp(p.y, -half[1], half[1]), Mathf.Clamp(p.z, -half[2], half[2]));
            return Vector3.Distance(transform.TransformPoint(closest + m_Center), center) <= radius;
        }

        /// The axis-aligned box around the eight corners of the box in world space.
        internal override bool WorldBounds(out Bounds bounds)
        {
            float[] half = HalfSize();
            bounds = new Bounds(transform.TransformPoint(m_Center), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3((i & 1) == 0 ? -half[0] : half[0], (i & 2) == 0 ? -half[1] : half[1], (i & 4) == 0 ? -half[2] : half[2]);
                bounds.Encapsulate(transform.TransformPoint(corner + m_Center));
            }
            return true;
        }
    }

    public struct RaycastHit
    {
        private Collider m_Collider;
        private float m_Distance;

        internal RaycastHit(Collider collider, float distance)
        {
            m_Collider = collider;
            m_Distance = distance;
        }

        public Collider collider => m_Collider;

        public float distance => m_Distance;
    }

    [Serializable]
    public struct LayerMask
    {
        private static readonly string[] s_Names = new string[32];
        private int m_Mask;

        static LayerMask()
        {
            Reset();
        }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

        public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }

        /// -1 for a name no layer has.
        public static int NameToLayer(string layerName)
        {
            return layerName == null ? -1 : Array.IndexOf(s_Names, layerName);
        }

        /// Host: names a user layer (8 to 31), as the project's tag manager does.
        public static void SetLayerName(int layer, string layerName)
        {
            s_Names[layer] = layerName;
        }

        /// Back to Unity's built-in layers only.
        internal static void Reset()
        {
            Array.Clear(s_Names);
            s_Names[0] = "Default";
            s_Names[1] = "TransparentFX";
            s_Names[2] = "Ignore Raycast";
            s_Names[4] = "Water";
            s_Names[5] = "UI";
        }
    }

    public static class Physics
    {
        private const int k_IgnoreRaycastLayer = 1 << 2;
        private const int k_DefaultRaycastLayers = ~k_IgnoreRaycastLayer;
        private const int k_AllLayers = ~0;

        /// The nearest hit of the enabled colliders on active objects in the mask; triggers count.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = k_DefaultRaycastLayers)
        {
            hitInfo = default;
            bool found = false;
            foreach (Collider c in Colliders(layerMask))
            {
                if (c.Raycast(ray, maxDistance, out RaycastHit hit) && (!found || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = k_AllLayers)
        {
            var found = new List<Collider>();
            foreach (Collider c in Colliders(layerMask))
            {
                if (c.OverlapsSphere(position, radius))
                {
                    found.Add(c);
                }
            }
            return found.ToArray();
        }

        private static IEnumerable<Collider> Colliders(int layerMask)
        {
            foreach (GameObject go in GameObject.LiveObjects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
                {
                    continue;
                }
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c is Collider collider && !c.m_Destroyed && collider.enabled)
                    {
                        yield return collider;
                    }
                }
            }
        }
    }
}
