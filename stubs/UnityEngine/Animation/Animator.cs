// Stand-in for UnityEngine.Animator: parameters kept and read back, playback mode and time kept; playing a state is plain.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        private bool m_Playback;
        private float m_PlaybackTime;
        private readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public float speed { get; set; } = 1f;

        /// -1 outside playback mode, as in Unity.
        public float playbackTime
        {
            get { return m_Playback ? m_PlaybackTime : -1f; }
            set { m_PlaybackTime = value; }
        }

        /// <summary>
        /// Does nothing: no state changes and no clip plays, whereas Unity switches the layer to
        /// the named state.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
        }

        public void StartPlayback()
        {
            m_Playback = true;
        }

        public void StopPlayback()
        {
            m_Playback = false;
        }

        public void SetBool(string name, bool value)
        {
            m_Parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            return m_Parameters.TryGetValue(name, out object value) && value is bool b && b;
        }

        public void SetInteger(string name, int value)
        {
            m_Parameters[name] = value;
        }

        public int GetInteger(string name)
        {
            return m_Parameters.TryGetValue(name, out object value) && value is int i ? i : 0;
        }
    }
}
