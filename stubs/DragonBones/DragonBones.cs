// Stand-in for DragonBones' Unity armature: named animations of a length the host sets (1 s by default) that play for a number of times as the loop's time runs and raise loopComplete and complete.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    public delegate void ListenerDelegate<T>(string type, T eventObject);

    public class EventObject
    {
        public const string LOOP_COMPLETE = "loopComplete";
        public const string COMPLETE = "complete";
    }

    public class AnimationState
    {
        internal AnimationState(string name, int playTimes, float totalTime)
        {
            this.name = name;
            this.playTimes = playTimes;
            this.totalTime = totalTime;
        }

        public string name { get; }

        /// 0 plays for ever.
        public int playTimes { get; }
        public float totalTime { get; }
        public int currentPlayTimes { get; internal set; }
        public float currentTime { get; internal set; }
        public bool isPlaying { get; internal set; } = true;
        public bool isCompleted => playTimes > 0 && currentPlayTimes >= playTimes;
    }

    public class Animation
    {
        private readonly UnityArmatureComponent m_Owner;
        private AnimationState m_State;

        internal Animation(UnityArmatureComponent owner)
        {
            m_Owner = owner;
        }

        public float timeScale { get; set; } = 1f;

        public bool isPlaying => m_State != null && m_State.isPlaying && !m_State.isCompleted;

        public AnimationState lastAnimationState => m_State;

        /// Plays the animation from its start; playTimes 0 loops for ever, -1 plays once. A null
        /// name plays the last animation again, else the armature's default one.
        public AnimationState Play(string animationName = null, int playTimes = -1)
        {
            if (string.IsNullOrEmpty(animationName))
            {
                animationName = m_State != null ? m_State.name : m_Owner.animationName;
            }
            if (string.IsNullOrEmpty(animationName))
            {
                return null;
            }
            // Unlike DragonBones, where playTimes -1 takes the play count from the animation's
            // data and an unknown name gives null, here -1 is always one play and any name plays,
            // for the length the host set or the default.
            m_State = new AnimationState(animationName, playTimes < 0 ? 1 : playTimes, m_Owner.AnimationLength(animationName));
            return m_State;
        }

        /// Stops where it stands; a null name stops any animation.
        public void Stop(string animationName)
        {
            if (m_State != null && (animationName == null || animationName == m_State.name))
            {
                m_State.isPlaying = false;
            }
        }

        public void Reset()
        {
            m_State = null;
        }

        internal void Advance(float deltaTime)
        {
            AnimationState state = m_State;
            if (!isPlaying || state.totalTime <= 0f)
            {
                return;
            }
            state.currentTime += deltaTime * timeScale;
            while (state.currentTime >= state.totalTime && state == m_State && state.isPlaying)
            {
                state.currentPlayTimes++;
                if (state.isCompleted)
                {
                    state.currentTime = state.totalTime;
                    m_Owner.Dispatch(EventObject.LOOP_COMPLETE);
                    m_Owner.Dispatch(EventObject.COMPLETE);
                    return;
                }
                state.currentTime -= state.totalTime;
                m_Owner.Dispatch(EventObject.LOOP_COMPLETE);
            }
        }
    }

    public class Armature
    {
        internal Armature(UnityArmatureComponent owner)
        {
            animation = new Animation(owner);
        }

        public Animation animation { get; }
    }

    public class UnityArmatureComponent : MonoBehaviour
    {
        private const float DefaultLength = 1f;

        private readonly Armature m_Armature;
        [NonSerialized] private readonly List<(string type, ListenerDelegate<EventObject> listener)> m_Listeners = new List<(string, ListenerDelegate<EventObject>)>();
        private List<string> m_LengthNames = new List<string>();
        private List<float> m_Lengths = new List<float>();

        /// The default animation.
        public string animationName;

        public UnityArmatureComponent()
        {
            m_Armature = new Armature(this);
        }

        public Armature armature => m_Armature;

        public Animation animation => m_Armature.animation;

        /// Host side: how long one play of the named animation lasts.
        public void SetAnimationLength(string name, float seconds)
        {
            int index = m_LengthNames.IndexOf(name);
            if (index < 0)
            {
                m_LengthNames.Add(name);
                m_Lengths.Add(seconds);
            }
            else
            {
                m_Lengths[index] = seconds;
            }
        }

        internal float AnimationLength(string name)
        {
            int index = m_LengthNames.IndexOf(name);
            return index < 0 ? DefaultLength : m_Lengths[index];
        }

        /// Each call adds the listener again.
        public void AddDBEventListener(string type, ListenerDelegate<EventObject> listener)
        {
            m_Listeners.Add((type, listener));
        }

        internal void Dispatch(string type)
        {
            var eventObject = new EventObject();
            foreach (var entry in m_Listeners.ToArray())
            {
                if (entry.type == type)
                {
                    entry.listener(type, eventObject);
                }
            }
        }

        private void Update()
        {
            m_Armature.animation.Advance(Time.deltaTime);
        }
    }
}
