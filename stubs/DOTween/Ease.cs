// Stand-in for DG.Tweening.Ease: the ease types and their curves over normalised time.
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InQuart,
        OutQuart,
        InOutQuart,
        InQuint,
        OutQuint,
        InOutQuint,
        InExpo,
        OutExpo,
        InOutExpo,
        InCirc,
        OutCirc,
        InOutCirc,
        InElastic,
        OutElastic,
        InOutElastic,
        InBack,
        OutBack,
        InOutBack,
        InBounce,
        OutBounce,
        InOutBounce,
        Flash,
        InFlash,
        OutFlash,
        InOutFlash
    }

    internal static class EaseCurve
    {
        private const float Overshoot = 1.70158f;
        private const float ElasticPeriod = 0.3f;
        /// <summary>
        /// The number of flashes is fixed at three here, so every Flash ease ends on the end value;
        /// in DOTween the count comes from the ease's overshoot setting, and an even count ends
        /// back on the start value.
        /// </summary>
        private const int FlashSteps = 3;

        // Eased progress for t in [0, 1]: 0 at the start, exactly 1 at the end.
        public static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f)
            {
                return 0f;
            }
            if (t >= 1f)
            {
                return 1f;
            }
            switch (ease)
            {
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return (float)(1 - Math.Cos(t * Math.PI)) / 2f;
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return Out(Power(2), t);
                case Ease.InOutQuad: return InOut(Power(2), t);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return Out(Power(3), t);
                case Ease.InOutCubic: return InOut(Power(3), t);
                case Ease.InQuart: return Power(4)(t);
                case Ease.OutQuart: return Out(Power(4), t);
                case Ease.InOutQuart: return InOut(Power(4), t);
                case Ease.InQuint: return Power(5)(t);
                case Ease.OutQuint: return Out(Power(5), t);
                case Ease.InOutQuint: return InOut(Power(5), t);
                case Ease.InExpo: return InExpo(t);
                case Ease.OutExpo: return Out(InExpo, t);
                case Ease.InOutExpo: return InOut(InExpo, t);
                case Ease.InCirc: return InCirc(t);
                case Ease.OutCirc: return Out(InCirc, t);
                case Ease.InOutCirc: return InOut(InCirc, t);
                case Ease.InElastic: return InElastic(t);
                case Ease.OutElastic: return Out(InElastic, t);
                case Ease.InOutElastic: return InOut(InElastic, t);
                case Ease.InBack: return InBack(t);
                case Ease.OutBack: return Out(InBack, t);
                case Ease.InOutBack: return InOut(InBack, t);
                case Ease.InBounce: return 1f - OutBounce(1f - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce: return t < 0.5f ? (1f - OutBounce(1f - 2f * t)) / 2f : (1f + OutBounce(2f * t - 1f)) / 2f;
                case Ease.Flash: return Flash(t, s => s);
                case Ease.InFlash: return Flash(t, s => s * s);
                case Ease.OutFlash: return Flash(t, s => Out(Power(2), s));
                case Ease.InOutFlash: return Flash(t, s => InOut(Power(2), s));
                // In this stub, Unset is evaluated as linear, whereas DOTween's evaluator falls
                // back to OutQuad for it.
                case Ease.Unset:
                case Ease.Linear:
                default:
                    return t;
            }
        }

        private static Func<float, float> Power(int p)
        {
            return t => (float)Math.Pow(t, p);
        }

        private static float Out(Func<float, float> inEase, float t)
        {
            return 1f - inEase(1f - t);
        }

        private static float InOut(Func<float, float> inEase, float t)
        {
            return t < 0.5f ? inEase(2f * t) / 2f : 1f - inEase(2f - 2f * t) / 2f;
        }

        private static float InExpo(float t)
        {
            return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
        }

        private static float InCirc(float t)
        {
            return 1f - (float)Math.Sqrt(1 - t * t);
        }

        private static float InBack(float t)
        {
            return t * t * ((Overshoot + 1f) * t - Overshoot);
        }

        private static float InElastic(float t)
        {
            float s = ElasticPeriod / 4f;
            float u = t - 1f;
            return -(float)(Math.Pow(2, 10 * u) * Math.Sin((u - s) * 2 * Math.PI / ElasticPeriod));
        }

        private static float OutBounce(float t)
        {
            const float k = 7.5625f;
            if (t < 1f / 2.75f)
            {
                return k * t * t;
            }
            if (t < 2f / 2.75f)
            {
                t -= 1.5f / 2.75f;
                return k * t * t + 0.75f;
            }
            if (t < 2.5f / 2.75f)
            {
                t -= 2.25f / 2.75f;
                return k * t * t + 0.9375f;
            }
            t -= 2.625f / 2.75f;
            return k * t * t + 0.984375f;
        }

        // Goes to the end, back to the start and to the end again (an odd number of steps, so it
        // ends on the end value); shape eases each step.
        private static float Flash(float t, Func<float, float> shape)
        {
            float steps = t * FlashSteps;
            int index = Math.Min((int)steps, FlashSteps - 1);
            float s = shape(steps - index);
            return index % 2 == 0 ? s : 1f - s;
        }
    }
}
