// Stand-in for UnityEngine.ParticleSystem: playing state, play on awake, emitted particles that live out their lifetime; nothing drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// A component in Unity; a Behaviour here so it hears activation for play on awake.
    public sealed class ParticleSystem : Behaviour
    {
        private const float k_StartLifetime = 5f;

        private bool m_PlayOnAwake = true;
        private Color m_StartColor = Color.white;
        [NonSerialized] private bool m_Playing;
        private readonly List<float> m_Deaths = new List<float>();

        public bool playOnAwake
        {
            get { return m_PlayOnAwake; }
            set { m_PlayOnAwake = value; }
        }

        public Color startColor
        {
            get { return m_StartColor; }
            set { m_StartColor = value; }
        }

        public bool isPlaying => m_Playing;

        /// Particles alive now: each lives the start lifetime, 5 s, from its emission.
        public int particleCount
        {
            get
            {
                m_Deaths.RemoveAll(t => t <= Time.time);
                return m_Deaths.Count;
            }
        }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.m_Playing = true;
            }
        }

        /// Stops emitting; particles already out live on.
        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.m_Playing = false;
            }
        }

        public void Emit(int count)
        {
            for (int i = 0; i < count; i++)
            {
                m_Deaths.Add(Time.time + k_StartLifetime);
            }
        }

        private ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        private void OnEnable()
        {
            if (m_PlayOnAwake)
            {
                Play(false);
            }
        }

        private void OnDisable()
        {
            m_Playing = false;
            m_Deaths.Clear();
        }
    }
}
