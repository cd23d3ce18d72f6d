// Placeholder for UnityEngine.ParticleSystem until the media stand-in brings the real one; remove it then.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
    }
}
