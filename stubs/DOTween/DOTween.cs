// Stand-in for DG.Tweening.DOTween: the tween registry, advanced only by the engine loop's ManualUpdate.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    /// <summary>
    /// Unlike DOTween, this stub has no FastBeyond360 mode.
    /// </summary>
    public enum RotateMode
    {
        Fast,
        WorldAxisAdd,
        LocalAxisAdd
    }

    public enum PathType
    {
        Linear,
        CatmullRom
    }

    public static class DOTween
    {
        private static readonly List<Tween> s_Tweens = new List<Tween>();

        // Advances every playing tween; a tween made during this call first moves on the next one.
        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
        {
            // Every active tween is advanced here, whatever its update type. In DOTween, this call
            // moves only tweens set to manual updating. unscaledDeltaTime is ignored, so tweens
            // that ignore time scale in DOTween also advance by the scaled deltaTime here.
            foreach (Tween tween in s_Tweens.ToArray())
            {
                if (tween.m_Active)
                {
                    tween.Update(deltaTime);
                }
            }
        }

        // Kills every tween without completing it or calling back.
        public static void Clear(bool destroy = false)
        {
            foreach (Tween tween in s_Tweens)
            {
                tween.Deactivate();
            }
            s_Tweens.Clear();
        }

        public static Sequence Sequence()
        {
            var sequence = new Sequence();
            s_Tweens.Add(sequence);
            return sequence;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(null, getter, setter, duration, start => f => TweenMath.Lerp(start, endValue, f));
        }

        // A virtual tween: sends the values from startValue to endValue to setter.
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return Add(null, () => startValue, setter, duration, start => f => TweenMath.Lerp(startValue, endValue, f));
        }

        public static int KillAll(bool complete = false)
        {
            return Kill(t => true, complete);
        }

        internal static Tweener Add<T>(UnityEngine.Object target, DOGetter<T> getter, DOSetter<T> setter, float duration, Func<T, Func<float, T>> plan)
        {
            var tweener = new ValueTweener<T>(target, getter, setter, plan, duration);
            s_Tweens.Add(tweener);
            return tweener;
        }

        internal static int Kill(Predicate<Tween> match, bool complete)
        {
            int count = 0;
            foreach (Tween tween in s_Tweens.ToArray())
            {
                if (tween.m_Active && match(tween))
                {
                    tween.Kill(complete);
                    count++;
                }
            }
            return count;
        }

        internal static void Remove(Tween tween)
        {
            s_Tweens.Remove(tween);
        }
    }

    internal static class TweenMath
    {
        // Written so that f = 0 gives a and f = 1 gives b exactly; f may run past 1 (overshoot, increments).
        public static float Lerp(float a, float b, float f)
        {
            return a * (1f - f) + b * f;
        }

        public static UnityEngine.Vector2 Lerp(UnityEngine.Vector2 a, UnityEngine.Vector2 b, float f)
        {
            return new UnityEngine.Vector2(Lerp(a.x, b.x, f), Lerp(a.y, b.y, f));
        }

        public static UnityEngine.Vector3 Lerp(UnityEngine.Vector3 a, UnityEngine.Vector3 b, float f)
        {
            return new UnityEngine.Vector3(Lerp(a.x, b.x, f), Lerp(a.y, b.y, f), Lerp(a.z, b.z, f));
        }

        public static UnityEngine.Color Lerp(UnityEngine.Color a, UnityEngine.Color b, float f)
        {
            return new UnityEngine.Color(Lerp(a.r, b.r, f), Lerp(a.g, b.g, f), Lerp(a.b, b.b, f), Lerp(a.a, b.a, f));
        }

        public static float Snap(float value, bool snapping)
        {
            return snapping ? (float)Math.Round(value) : value;
        }
    }
}
