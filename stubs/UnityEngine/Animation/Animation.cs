// Stand-in for the legacy UnityEngine.Animation: named clip states that play for their clip's length as the loop's time runs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    [Serializable]
    public sealed class AnimationState
    {
        internal bool m_Playing;

        internal AnimationState(AnimationClip clip, string name)
        {
            this.clip = clip;
            this.name = name;
        }

        public AnimationClip clip { get; }
        public string name { get; }
        /// <summary>
        /// Speed is fixed at 1 and wrapMode stays Default, with no setters, where Unity lets a
        /// script change both on each state.
        /// </summary>
        public float speed { get; } = 1f;
        public float time { get; set; }
        public WrapMode wrapMode { get; }

        public float length => clip != null ? clip.length : 0f;
    }

    public sealed class Animation : Behaviour
    {
        private AnimationClip m_Clip;
        private List<AnimationState> m_States = new List<AnimationState>();

        public bool playAutomatically = true;
        public WrapMode wrapMode;

        /// The default clip, played by Play() and, with playAutomatically, when enabled.
        public AnimationClip clip
        {
            get { return m_Clip; }
            set
            {
                m_Clip = value;
                if (value != null && this[value.name] == null)
                {
                    AddClip(value, value.name);
                }
            }
        }

        public AnimationState this[string name] => m_States.Find(s => s.name == name);

        /// Host side as in Unity: adds a state that plays the clip under the given name.
        public void AddClip(AnimationClip clip, string newName)
        {
            m_States.RemoveAll(s => s.name == newName);
            m_States.Add(new AnimationState(clip, newName));
        }

        public bool Play()
        {
            return m_Clip != null && Play(m_Clip.name);
        }

        /// Plays the named state from where it stands and stops the others.
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                Debug.LogWarning("The AnimationState '" + animation + "' could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState other in m_States)
            {
                if (other != state)
                {
                    Rewind(other);
                }
            }
            state.m_Playing = true;
            return true;
        }

        private static void Rewind(AnimationState state)
        {
            state.m_Playing = false;
            state.time = 0f;
        }

        private void OnEnable()
        {
            if (playAutomatically)
            {
                Play();
            }
        }

        /// <summary>
        /// Only the states' times advance here; unlike Unity, no clip curves are applied to the
        /// object.
        /// </summary>
        private void Update()
        {
            foreach (AnimationState state in m_States)
            {
                if (!state.m_Playing)
                {
                    continue;
                }
                state.time += Time.deltaTime * state.speed;
                float length = state.length;
                WrapMode mode = state.wrapMode != WrapMode.Default ? state.wrapMode : wrapMode;
                if (state.time >= 0f && state.time < length)
                {
                    continue;
                }
                // PingPong wraps back to the start like Loop here, where Unity plays the clip
                // forward and then backward.
                if ((mode == WrapMode.Loop || mode == WrapMode.PingPong) && length > 0f)
                {
                    state.time = (state.time % length + length) % length;
                }
                else if (mode == WrapMode.ClampForever)
                {
                    state.time = Mathf.Clamp(state.time, 0f, length);
                }
                else
                {
                    Rewind(state);
                }
            }
        }
    }
}
