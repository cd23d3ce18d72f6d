// Stand-in for UiParticles.UiParticles: a UI graphic showing a particle system, with the particles' own material; no drawing.
using UnityEngine;
using UnityEngine.UI;

namespace UiParticles
{
    [RequireComponent(typeof(ParticleSystem))]
    public class UiParticles : Graphic
    {
        [SerializeField] private ParticleSystem m_ParticleSystem;
        [SerializeField] private Material m_ParticleMaterial;

        // The particle system on this object, found when first asked for.
        public ParticleSystem ParticleSystem
        {
            get { return m_ParticleSystem != null ? m_ParticleSystem : m_ParticleSystem = GetComponent<ParticleSystem>(); }
        }

        // The particles draw with their own material, not the UI's shared default.
        public override Material material
        {
            get { return m_Material != null ? m_Material : m_ParticleMaterial ??= new Material { name = "Particles" }; }
            set { base.material = value; }
        }
    }
}
