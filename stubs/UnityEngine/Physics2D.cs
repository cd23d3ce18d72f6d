// Stand-in for Unity's 2D physics components: colliders as boxes for trigger contacts, a Rigidbody2D that moves by its velocity, forces and gravity; no collisions are simulated.
using System;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    /// A component in Unity with its own enabled flag; a Behaviour here. Its shape is the rect of
    /// its RectTransform, else a 1x1 square around the pivot, in local space.
    public class Collider2D : Behaviour
    {
        private bool m_IsTrigger;

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        /// The axis-aligned box around the shape's corners in world x and y.
        internal Bounds WorldBounds()
        {
            Rect shape = transform is RectTransform rt ? rt.rect : new Rect(-0.5f, -0.5f, 1f, 1f);
            var bounds = new Bounds((Vector2)transform.TransformPoint(shape.min), Vector3.zero);
            for (int i = 1; i < 4; i++)
            {
                var corner = new Vector2((i & 1) == 0 ? shape.min.x : shape.max.x, (i & 2) == 0 ? shape.min.y : shape.max.y);
                bounds.Encapsulate((Vector2)transform.TransformPoint(corner));
            }
            return bounds;
        }
    }

    public class PolygonCollider2D : Collider2D
    {
    }

    /// Each fixed step: forces and gravity change the velocity, the velocity moves the transform.
    /// A Behaviour here so the loop gives it FixedUpdate.
    public sealed class Rigidbody2D : Behaviour
    {
        private const float k_Gravity = -9.81f;

        private Vector2 m_Velocity;
        private float m_Mass = 1f;
        private float m_GravityScale = 1f;
        private bool m_IsKinematic;
        [NonSerialized] private Vector2 m_Force;

        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set { m_IsKinematic = value; }
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (m_IsKinematic)
            {
                return;
            }
            if (mode == ForceMode2D.Impulse)
            {
                m_Velocity += force / m_Mass;
            }
            else
            {
                m_Force += force;
            }
        }

        private void FixedUpdate()
        {
            float dt = Time.fixedDeltaTime;
            if (!m_IsKinematic)
            {
                m_Velocity += (m_Force / m_Mass + new Vector2(0f, k_Gravity * m_GravityScale)) * dt;
            }
            m_Force = Vector2.zero;
            transform.position += (Vector3)(m_Velocity * dt);
        }
    }
}
