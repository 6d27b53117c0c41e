using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Effects on sprites: tinting and fading.
/// </summary>
public static class SpriteEffects
{
	/// <summary>Tints the sprite with the first colour given; no colours leave it as it is.</summary>
	public static void Recolor(SpriteRenderer renderer, Color[] colors)
	{
		if (colors != null && colors.Length > 0)
		{
			renderer.color = colors[0];
		}
	}

	public static void FadeOut(SpriteRenderer renderer, float duration = 0.5f)
	{
		Color color = renderer.color;
		renderer.DOColor(new Color(color.r, color.g, color.b, 0f), duration);
	}

	public static void FadeIn(SpriteRenderer renderer, Action onDone, float duration = 0.5f)
	{
		Color color = renderer.color;
		renderer.DOColor(new Color(color.r, color.g, color.b, 1f), duration).OnComplete(() => onDone?.Invoke());
	}
}
