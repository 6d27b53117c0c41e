using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Smooth moves of the UI: to a place, a scale or a colour over the seconds given.
/// </summary>
public static class UITransitionExtensions
{
	public static Tweener SmoothPosition(this RectTransform rect, float duration, Vector2 position) => rect.DOAnchorPos(position, duration);

	public static Tweener SmoothPosition(this Graphic graphic, float duration, Vector2 position) => graphic.rectTransform.DOAnchorPos(position, duration);

	public static Tweener SmoothScale(this RectTransform rect, float duration, Vector2 scale) => rect.DOScale(new Vector3(scale.x, scale.y, 1f), duration);

	public static Tweener SmoothColor(this Graphic graphic, float duration, Color color) => DOTween.To(() => graphic.color, c => graphic.color = c, color, duration);

	public static Tweener SmoothColor(this Shadow effect, float duration, Color color) => DOTween.To(() => effect.effectColor, c => effect.effectColor = c, color, duration);
}
