using System;
using UnityEngine;

/// <summary>The match's menu: its timer (which runs an action when it ends) and the crow hunt's countdown.</summary>
public class MMenu : MonoBehaviour
{
	public static MMenu Instance => StaticInstanceHandler<MMenu>.Instance;

	private float timerEnd = -1f;
	private Action onTimerEnd;
	private float crowHuntEnd = -1f;

	public float TimerLeft => timerEnd < 0f ? 0f : Mathf.Max(0f, timerEnd - Time.time);

	public void SetTimer(float duration, Action onEnd)
	{
		timerEnd = Time.time + duration;
		onTimerEnd = onEnd;
	}

	/// <summary>The crow hunt lasts the duration, counted from its start (in milliseconds of the match's time).</summary>
	public void InitCrowHuntCountdown(float duration, int startTimeMilliseconds)
	{
		crowHuntEnd = startTimeMilliseconds / 1000f + duration;
	}

	public void StopCrowHuntCountdown() => crowHuntEnd = -1f;

	public float GetCrowHuntCountdownLeft() => crowHuntEnd < 0f ? 0f : Mathf.Max(0f, crowHuntEnd - Time.time);

	private void Update()
	{
		if (timerEnd >= 0f && Time.time >= timerEnd)
		{
			timerEnd = -1f;
			Action action = onTimerEnd;
			onTimerEnd = null;
			action?.Invoke();
		}
	}
}
