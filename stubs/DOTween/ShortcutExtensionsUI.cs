// Stand-in for DOTween's UI and sprite modules (DG.Tweening): the DO... tweens on Graphic, Image, CanvasGroup
// and SpriteRenderer that the game calls, each tween having the component as its target.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensionsUI
    {
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        { return DOTween.To(() => target.color, v => target.color = v, endValue, duration).On(target); }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.To(() => target.color.a,
                v => { Color c = target.color; c.a = v; target.color = c; }, endValue, duration).On(target);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            if (endValue > 1f) endValue = 1f; else if (endValue < 0f) endValue = 0f;
            return DOTween.To(() => target.fillAmount, v => target.fillAmount = v, endValue, duration).On(target);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        { return DOTween.To(() => target.alpha, v => target.alpha = v, endValue, duration).On(target); }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        { return DOTween.To(() => target.color, v => target.color = v, endValue, duration).On(target); }
    }
}
