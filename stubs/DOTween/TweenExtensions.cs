// Stand-in for DOTween's TweenExtensions and TweenSettingsExtensions: control, settings and sequence building.
using System;

namespace DG.Tweening
{
    public static class TweenExtensions
    {
        // Kill(true) first puts the tween at its end and calls OnComplete.
        public static void Kill(this Tween t, bool complete = false)
        {
            t?.Kill(complete);
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (Controllable(t))
            {
                t.m_Playing = false;
            }
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (Controllable(t))
            {
                t.m_Playing = true;
            }
            return t;
        }

        // From the start again, delay included; a killed tween stays killed.
        public static void Restart(this Tween t)
        {
            // This stub has no includeDelay or changeDelayTo argument, so the delay is always
            // replayed, as with DOTween's default.
            if (Controllable(t))
            {
                t.Rewind();
                t.m_Playing = true;
            }
        }

        private static bool Controllable(Tween t)
        {
            return t != null && t.m_Active && t.m_Parent == null;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null)
            {
                t.m_Ease = ease;
            }
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null)
            {
                t.m_Loops = loops < 0 ? -1 : Math.Max(1, loops);
            }
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null)
            {
                t.m_LoopType = loopType;
            }
            return t.SetLoops(loops);
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null)
            {
                t.m_Delay = Math.Max(0f, delay);
            }
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.m_OnComplete = action;
            }
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.m_OnUpdate = action;
            }
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (Nestable(s, t))
            {
                s.Nest(s.m_Duration, t);
            }
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            if (Nestable(s, t))
            {
                s.Nest(Math.Max(0f, atPosition), t);
            }
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (s != null && s.m_Active)
            {
                s.m_Duration += Math.Max(0f, interval);
            }
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s?.Add(s.m_Duration, null, callback, false);
            return s;
        }

        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
        {
            s?.Add(Math.Max(0f, atPosition), null, callback, false);
            return s;
        }

        // At the start, before everything else there.
        public static Sequence PrependCallback(this Sequence s, TweenCallback callback)
        {
            s?.Add(0f, null, callback, true);
            return s;
        }

        private static bool Nestable(Sequence s, Tween t)
        {
            return s != null && s.m_Active && t != null && t.m_Active && t.m_Parent == null && t != s && !t.m_Started;
        }
    }
}
