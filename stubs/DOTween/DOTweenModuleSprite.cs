// Stand-in for DOTween's sprite module: DOFade on a SpriteRenderer.
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenModuleSprite
    {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return DOTween.Add(target, () => target.color.a, a => target.color = DOTweenModuleUI.WithAlpha(target.color, a), duration, ShortcutExtensions.Towards(endValue));
        }
    }
}
