// Stand-in for UnityEngine.AI.NavMeshAgent: moves its transform straight toward the destination at its speed each frame.
namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour
    {
        private Vector3 m_Destination;
        private bool m_HasPath;

        public float speed { get; } = 3.5f;

        public bool isStopped { get; }

        /// <summary>
        /// This always returns true and then moves in a straight line, whereas Unity's agent plans
        /// a path across the NavMesh and can return false.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            m_HasPath = true;
            return true;
        }

        private void Update()
        {
            if (!m_HasPath || isStopped)
            {
                return;
            }
            Vector3 position = transform.position;
            float distance = Vector3.Distance(position, m_Destination);
            float step = speed * Time.deltaTime;
            if (distance <= step)
            {
                transform.position = m_Destination;
                m_HasPath = false;
                return;
            }
            Vector3 direction = (m_Destination - position) / distance;
            transform.position = position + direction * step;
        }
    }
}
