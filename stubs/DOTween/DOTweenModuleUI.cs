// Stand-in for DOTween's UI module: the DO* tweens on UI graphics, CanvasGroup, ScrollRect and RectTransform.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.Add(target, () => target.alpha, a => target.alpha = a, duration, ShortcutExtensions.Towards(endValue));
        }

        // Alpha only: the colour's other channels stay free for other tweens.
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.Add(target, () => target.color.a, a => target.color = WithAlpha(target.color, a), duration, ShortcutExtensions.Towards(endValue));
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.Add(target, () => target.color, c => target.color = c, duration, ShortcutExtensions.Towards(endValue));
        }

        // The end value is kept within 0 to 1.
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            endValue = Mathf.Clamp01(endValue);
            return DOTween.Add(target, () => target.fillAmount, v => target.fillAmount = v, duration, ShortcutExtensions.Towards(endValue));
        }

        public static Tweener DONormalizedPos(this ScrollRect target, Vector2 endValue, float duration)
        {
            return DOTween.Add(target, () => target.normalizedPosition, v => target.normalizedPosition = v, duration, ShortcutExtensions.Towards(endValue));
        }

        /// <summary>
        /// DOTween's DOAnchorPos, DOAnchorPos3DX, DOSizeDelta and DONormalizedPos each take an
        /// optional snapping argument. These stubs take none, and of the tweens in this file only
        /// DOAnchorPos3DY can snap.
        /// </summary>
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return DOTween.Add(target, () => target.anchoredPosition, v => target.anchoredPosition = v, duration, ShortcutExtensions.Towards(endValue));
        }

        public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(target, () => target.anchoredPosition3D, v => target.anchoredPosition3D = v, duration, ShortcutExtensions.Towards(endValue));
        }

        public static Tweener DOAnchorPos3DX(this RectTransform target, float endValue, float duration)
        {
            return DOTween.Add(target, () => target.anchoredPosition3D.x, x => target.anchoredPosition3D = new Vector3(x, target.anchoredPosition3D.y, target.anchoredPosition3D.z), duration, ShortcutExtensions.Towards(endValue));
        }

        // With snapping the value moves in whole units.
        public static Tweener DOAnchorPos3DY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Add(target, () => target.anchoredPosition3D.y, y => target.anchoredPosition3D = new Vector3(target.anchoredPosition3D.x, y, target.anchoredPosition3D.z), duration, ShortcutExtensions.Towards(endValue, snapping));
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return DOTween.Add(target, () => target.sizeDelta, v => target.sizeDelta = v, duration, ShortcutExtensions.Towards(endValue));
        }

        internal static Color WithAlpha(Color color, float alpha)
        {
            color.a = alpha;
            return color;
        }
    }
}
