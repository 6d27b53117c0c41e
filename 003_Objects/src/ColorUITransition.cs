using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades a UI effect's colour (an outline or shadow on the same object) from one colour to another.
/// </summary>
public class ColorUITransition : MonoBehaviour
{
	public Color FromColor;

	public Color ToColor;

	public float duration = 1f;

	private Tweener tween;

	public bool IsPlaying() => this.tween != null && this.tween.IsActive() && this.tween.IsPlaying();

	public void KillTransition()
	{
		this.tween?.Kill();
		this.tween = null;
	}

	public void Play()
	{
		this.KillTransition();
		Shadow effect = this.GetComponent<Shadow>();
		if (effect == null)
		{
			return;
		}
		effect.effectColor = this.FromColor;
		this.tween = DOTween.To(() => effect.effectColor, c => effect.effectColor = c, this.ToColor, this.duration);
	}
}
