using System;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>The order panels' fades: a fade with a delay and a start value, and callbacks on a tween's end.</summary>
public static class GraphicFadeExtensions
{
    /// <summary>The graphic fades from the start alpha to the end alpha over the duration, after the delay.</summary>
    public static Tweener DOFade(this Graphic graphic, float endValue, float duration, float delay, float from) =>
        graphic.DOFade(endValue, duration, delay, from, true, false);

    /// <summary>
    /// The graphic fades to the end alpha over the duration, after the delay: from the start alpha
    /// when useFrom is set (else from where it stands), its running fades killed first when asked.
    /// </summary>
    public static Tweener DOFade(this Graphic graphic, float endValue, float duration, float delay, float from, bool useFrom, bool killRunning)
    {
        if (killRunning) graphic.DOKill();
        if (useFrom) graphic.SetAlpha(from);
        return graphic.DOFade(endValue, duration).SetDelay(delay);
    }

    /// <summary>The action runs when the tween ends.</summary>
    public static Tweener Callback(this Tweener tween, Action action)
    {
        tween.OnComplete(() => action?.Invoke());
        return tween;
    }

    /// <summary>The action runs with the tween when it ends (none clears it).</summary>
    public static Tweener SetCallback(this Tweener tween, Action<Tweener> action)
    {
        tween.OnComplete(() => action?.Invoke(tween));
        return tween;
    }
}
