// Stand-in for UnityEngine.Light: its intensity kept, no lighting.
namespace UnityEngine
{
    public sealed class Light : Behaviour
    {
        private float m_Intensity = 1f;

        public float intensity
        {
            get { return m_Intensity; }
            set { m_Intensity = value; }
        }
    }
}
