// Stand-in for UnityEngine.ParticleSystem: the start colour kept; playing and emitting leave nothing to read back; nothing drawn.
namespace UnityEngine
{
    public sealed class ParticleSystem : Behaviour
    {
        private Color m_StartColor = Color.white;

        public Color startColor
        {
            get { return m_StartColor; }
            set { m_StartColor = value; }
        }

        public void Play(bool withChildren = true)
        {
        }

        public void Stop(bool withChildren = true)
        {
        }

        public void Emit(int count)
        {
        }
    }
}
