// Stand-in for UnityEngine.Animator: parameters kept and read back, and the played state whose normalized time runs with the loop while enabled.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string m_Name;

        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }

        public bool IsName(string name)
        {
            return !string.IsNullOrEmpty(m_Name) && m_Name == name;
        }
    }

    public sealed class Animator : Behaviour
    {
        private string m_State;
        private AnimationClip m_StateClip;
        private float m_NormalizedTime;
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

        /// Goes to the state; its clip is the controller's clip of the same name. Without a
        /// normalized time the state keeps its time if it is already current, else starts at 0.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            bool same = m_State == stateName;
            m_State = stateName;
            m_StateClip = null;
            if (runtimeAnimatorController != null)
            {
                foreach (AnimationClip clip in runtimeAnimatorController.animationClips)
                {
                    if (clip != null && clip.name == stateName)
                    {
                        m_StateClip = clip;
                        break;
                    }
                }
            }
            if (!float.IsNegativeInfinity(normalizedTime))
            {
                m_NormalizedTime = normalizedTime;
            }
            else if (!same)
            {
                m_NormalizedTime = 0f;
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { m_Name = m_State, normalizedTime = m_NormalizedTime, length = StateLength() };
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

        /// A state without a clip lasts one second.
        private float StateLength()
        {
            if (m_State == null)
            {
                return 0f;
            }
            return m_StateClip != null ? m_StateClip.length : 1f;
        }

        private void Update()
        {
            if (m_State == null)
            {
                return;
            }
            float length = Mathf.Max(StateLength(), 0.0001f);
            m_NormalizedTime = Mathf.Max(0f, m_NormalizedTime + Time.deltaTime * speed / length);
        }
    }
}
