/*
 * A Unity component that keeps inspector-set references to a TextMeshPro text and a CanvasGroup,
 * duration, scale, value and curve settings for a bounce and a fade-out effect, and an audio
 * source with a clip array and pitch curve; callers pass it a new integer value with an effect
 * kind, or stop it.
 */
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public partial class CounterableText : MonoBehaviour
{
	[Separator("Refs", true)]
	[SerializeField]
	private TextMeshProUGUI counterText;

	[SerializeField]
	private CanvasGroup counterCanvas;

	[Separator("Effects", true)]
	[Header("Counter")]
	[SerializeField]
	private float counterEffect_bounceDuration = 0.2f;

	[SerializeField]
	private float counterEffect_bounceScale = 1.2f;

	[SerializeField]
	private AnimationCurve counterEffect_bounceCurve;

	[SerializeField]
	private float counterEffect_fadeOutDuration = 1f;

	[SerializeField]
	private float counterEffect_fadeOutValue = 0.9f;

	[SerializeField]
	private AnimationCurve counterEffect_fadeOutCurve;

	[Header("Sound")]
	[SerializeField]
	private AudioSource counterSoundSource;

	[SerializeField]
	private AudioClip[] counterSfxList;

	[SerializeField]
	private AnimationCurve counterSfxPitchCurve;

	/// <summary>
	/// Handle of a started coroutine; Unity leaves it null until one is assigned.
	/// </summary>
	private Coroutine counterEffectCoroutine;

	private int lastValue;

	public void PlayNewValue(int _value, CounterableText.CounterEffectType _effect)
	{
	}

	public void Stop()
	{
	}

	private void PlayCountEffect(CounterableText.CounterEffectType _effect)
	{
	}

	private void StopTextEffect()
	{
	}

	private IEnumerator C_TextEffect_Bounce()
	{
		return null;
	}

	private IEnumerator C_TextEffect_FadeOut()
	{
		return null;
	}

	private void PlayCounterSound(float pitch)
	{
	}

	public CounterableText()
	{
	}

	/// <summary>
	/// Picks which of the two configured effect groups, Bounce or FadeOut, a caller asks for
	/// through PlayNewValue.
	/// </summary>
	public enum CounterEffectType
	{
		Bounce,
		FadeOut
	}
}
