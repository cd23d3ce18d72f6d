// Stand-in for DG.Tweening.Tween, Tweener and Sequence: delay, loops, ease, callbacks and nesting, moved by ManualUpdate.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal bool m_Active = true;
        internal bool m_Playing = true;
        internal bool m_Started;
        internal bool m_Complete;
        internal Sequence m_Parent;
        internal object m_Target;
        internal float m_Duration;
        internal float m_Delay;
        internal int m_Loops = 1;
        internal LoopType m_LoopType = LoopType.Restart;
        internal Ease m_Ease;
        internal TweenCallback m_OnComplete;
        internal TweenCallback m_OnUpdate;
        // Time played after the delay, loops included.
        internal float m_Elapsed;
        internal float m_DelayElapsed;
        // Changes whenever the tween is rewound or killed, so a pass started before stops.
        internal int m_Version;

        // Time from the start to the end of the last loop (a loop for an infinite tween).
        internal float span => m_Duration * Math.Max(1, m_Loops);

        internal Tween Root()
        {
            Tween t = this;
            while (t.m_Parent != null)
            {
                t = t.m_Parent;
            }
            return t;
        }

        internal void Update(float deltaTime)
        {
            if (!m_Playing || m_Complete || m_Parent != null)
            {
                return;
            }
            if (m_DelayElapsed < m_Delay)
            {
                m_DelayElapsed += deltaTime;
                if (m_DelayElapsed < m_Delay)
                {
                    return;
                }
                deltaTime = m_DelayElapsed - m_Delay;
                m_DelayElapsed = m_Delay;
            }
            Goto(m_Elapsed + deltaTime);
        }

        // Puts the tween at the given time after its delay and calls back; a root tween that ends is killed.
        internal void Goto(float elapsed)
        {
            int version = m_Version;
            if (!m_Started)
            {
                m_Started = true;
                if (!Startup())
                {
                    Fail();
                    return;
                }
            }
            bool done;
            int loop;
            float position;
            if (m_Duration <= 0f)
            {
                done = true;
                loop = 0;
                position = 0f;
                elapsed = 0f;
            }
            else if (m_Loops > 0 && elapsed >= span)
            {
                done = true;
                loop = m_Loops - 1;
                position = m_Duration;
                elapsed = span;
            }
            else
            {
                done = false;
                elapsed = Math.Max(0f, elapsed);
                loop = (int)Math.Floor(elapsed / m_Duration);
                position = Math.Max(0f, elapsed - loop * m_Duration);
            }
            m_Elapsed = elapsed;
            ApplyAt(loop, position);
            if (!m_Active || version != m_Version)
            {
                return;
            }
            bool completes = done && !m_Complete;
            m_Complete = done;
            Call(m_OnUpdate);
            if (completes && m_Active && version == m_Version)
            {
                Call(m_OnComplete);
            }
            if (completes && m_Parent == null && m_Active && version == m_Version)
            {
                Kill(false);
            }
        }

        internal bool Backwards(int loop)
        {
            return m_LoopType == LoopType.Yoyo && loop % 2 == 1;
        }

        internal abstract bool Startup();

        internal abstract void ApplyAt(int loop, float position);

        internal abstract void ResetValues();

        // Back to the start values, without callbacks.
        internal void Rewind()
        {
            if (m_Started)
            {
                ResetValues();
            }
            m_Elapsed = 0f;
            m_DelayElapsed = 0f;
            m_Complete = false;
            m_Version++;
        }

        internal void Kill(bool complete)
        {
            if (!m_Active || m_Parent != null)
            {
                return;
            }
            if (complete && m_Loops > 0 && !m_Complete)
            {
                m_DelayElapsed = m_Delay;
                Goto(span);
            }
            if (m_Active)
            {
                Deactivate();
                DOTween.Remove(this);
            }
        }

        internal virtual void Deactivate()
        {
            m_Active = false;
            m_Version++;
        }

        // The target was destroyed or a setter failed: the whole tween stops where it is.
        internal void Fail()
        {
            Tween root = Root();
            if (root.m_Active)
            {
                root.Deactivate();
                DOTween.Remove(root);
            }
        }

        /// <summary>
        /// This stub always catches and logs a callback that throws. DOTween catches it only in
        /// safe mode and otherwise lets it propagate.
        /// </summary>
        internal static void Call(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener()
        {
            m_Ease = Ease.OutQuad;
        }

        internal override void ApplyAt(int loop, float position)
        {
            float time = Backwards(loop) ? m_Duration - position : position;
            float f = m_Duration > 0f ? EaseCurve.Evaluate(m_Ease, time / m_Duration) : 1f;
            if (m_LoopType == LoopType.Incremental)
            {
                f += loop;
            }
            Apply(f);
        }

        internal override void ResetValues()
        {
            Apply(0f);
        }

        // f is the eased progress: 0 at the start value, 1 at the end value.
        internal abstract void Apply(float f);
    }

    // A tween of one value through a getter and a setter; plan turns the start value into the curve.
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly UnityEngine.Object m_Guard;
        private readonly DOGetter<T> m_Getter;
        private readonly DOSetter<T> m_Setter;
        private readonly Func<T, Func<float, T>> m_Plan;
        private Func<float, T> m_Curve;

        public ValueTweener(UnityEngine.Object target, DOGetter<T> getter, DOSetter<T> setter, Func<T, Func<float, T>> plan, float duration)
        {
            m_Guard = target;
            m_Target = target;
            m_Getter = getter;
            m_Setter = setter;
            m_Plan = plan;
            m_Duration = Math.Max(0f, duration);
        }

        private bool targetLost => !ReferenceEquals(m_Guard, null) && m_Guard == null;

        internal override bool Startup()
        {
            if (targetLost)
            {
                return false;
            }
            try
            {
                m_Curve = m_Plan(m_Getter());
                return true;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
        }

        internal override void Apply(float f)
        {
            if (targetLost)
            {
                Fail();
                return;
            }
            try
            {
                m_Setter(m_Curve(f));
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                Fail();
            }
        }
    }

    public sealed class Sequence : Tween
    {
        private sealed class Step
        {
            public float time;
            public Tween tween;
            public TweenCallback callback;

            public float end => tween == null ? time : time + tween.span;
        }

        private readonly List<Step> m_Steps = new List<Step>();
        private int m_Loop = -1;
        private float m_Position = -1f;

        internal Sequence()
        {
            m_Ease = Ease.Linear;
        }

        internal void Add(float time, Tween tween, TweenCallback callback, bool first)
        {
            var step = new Step { time = time, tween = tween, callback = callback };
            int index = 0;
            if (first)
            {
                while (index < m_Steps.Count && m_Steps[index].time < time)
                {
                    index++;
                }
            }
            else
            {
                index = m_Steps.Count;
                while (index > 0 && m_Steps[index - 1].time > time)
                {
                    index--;
                }
            }
            m_Steps.Insert(index, step);
            m_Duration = Math.Max(m_Duration, step.end);
        }

        internal void Nest(float time, Tween tween)
        {
            DOTween.Remove(tween);
            tween.m_Parent = this;
            if (tween.m_Loops < 0)
            {
                // A nested tween cannot loop for ever; the sequence itself may.
                tween.m_Loops = 1;
            }
            Add(time + tween.m_Delay, tween, null, false);
        }

        internal override bool Startup()
        {
            return true;
        }

        internal override void ApplyAt(int loop, float position)
        {
            int version = m_Version;
            if (m_Loop < 0)
            {
                m_Loop = 0;
                m_Position = -1f;
            }
            while (m_Loop < loop)
            {
                if (!Move(Backwards(m_Loop) ? 0f : m_Duration) || version != m_Version)
                {
                    return;
                }
                m_Loop++;
                if (m_LoopType != LoopType.Yoyo)
                {
                    RewindSteps();
                    m_Position = -1f;
                }
            }
            float time = Backwards(loop) ? m_Duration - position : position;
            if (m_Ease != Ease.Linear && m_Duration > 0f)
            {
                time = EaseCurve.Evaluate(m_Ease, time / m_Duration) * m_Duration;
            }
            Move(time);
        }

        // Moves from the last position to time, setting the nested tweens and calling the callbacks passed.
        private bool Move(float time)
        {
            int version = m_Version;
            float from = m_Position;
            bool forward = time >= from;
            for (int i = 0; i < m_Steps.Count; i++)
            {
                Step step = m_Steps[forward ? i : m_Steps.Count - 1 - i];
                if (step.tween == null)
                {
                    if (forward ? from < step.time && step.time <= time : time <= step.time && step.time < from)
                    {
                        Call(step.callback);
                    }
                }
                else if (forward ? time >= step.time && from < step.end : from > step.time && time < step.end)
                {
                    step.tween.Goto(Math.Min(Math.Max(0f, time - step.time), step.tween.span));
                }
                if (!m_Active || version != m_Version)
                {
                    return false;
                }
            }
            m_Position = time;
            return true;
        }

        private void RewindSteps()
        {
            for (int i = m_Steps.Count - 1; i >= 0; i--)
            {
                m_Steps[i].tween?.Rewind();
            }
        }

        internal override void ResetValues()
        {
            RewindSteps();
            m_Loop = -1;
            m_Position = -1f;
        }

        internal override void Deactivate()
        {
            base.Deactivate();
            foreach (Step step in m_Steps)
            {
                step.tween?.Deactivate();
            }
        }
    }
}
