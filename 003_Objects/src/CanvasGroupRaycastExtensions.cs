using DG.Tweening;
using UnityEngine;

public static class CanvasGroupRaycastExtensions
{
    /// <summary>The group takes the pointer and the input at once, and fades in over the time.</summary>
    public static Tweener ActivateBlocksRaycastOverTime(this CanvasGroup group, float duration)
    {
        group.blocksRaycasts = true;
        group.interactable = true;
        return group.DOFade(1f, duration);
    }
}
