using System.Collections;
using UnityEngine;

/// <summary>
/// The ghost candles of the map: which are lit, changed all at once (over a time, with a pattern
/// and a sound) or one by one, and the loop that swings the lit ones.
/// </summary>
public class GhostCandleUpdater : MonoBehaviour
{
	public static GhostCandleUpdater Instance => StaticInstanceHandler<GhostCandleUpdater>.Instance;

	[SerializeField]
	private GameObject[] candles = new GameObject[0];

	[SerializeField]
	private AudioSource audioSource;

	public E_GhostCandleAnimationPattern CurrentPattern { get; private set; }

	public bool IsLooping { get; private set; }

	private Coroutine changeRoutine;

	public bool IsLit(int index) => index >= 0 && index < candles.Length && candles[index] != null && candles[index].activeSelf;

	/// <summary>A round starts: every candle is lit and the loop runs.</summary>
	public void OnGamemodeStartRound()
	{
		foreach (GameObject candle in candles)
			if (candle != null) candle.SetActive(true);
		IsLooping = true;
	}

	public void StopGhostCandleLoop()
	{
		IsLooping = false;
		CurrentPattern = E_GhostCandleAnimationPattern.None;
	}

	public void EnableCandleAtIndex(int index) => SetCandle(index, true);

	public void DisableCandleAtIndex(int index) => SetCandle(index, false);

	/// <summary>The candles take the states given (by index) after the time given, moving with the pattern, with the sound or not.</summary>
	public void OverrideGhostCandlesState(bool[] states, bool playSound = true, float duration = 0f, E_GhostCandleAnimationPattern pattern = E_GhostCandleAnimationPattern.None)
	{
		CurrentPattern = pattern;
		if (changeRoutine != null)
			StopCoroutine(changeRoutine);
		changeRoutine = StartCoroutine(CChange(states, playSound, duration));
	}

	private IEnumerator CChange(bool[] states, bool playSound, float duration)
	{
		if (duration > 0f)
			yield return new WaitForSeconds(duration);
		for (int i = 0; i < states.Length; i++)
			SetCandle(i, states[i]);
		if (playSound && audioSource != null)
			audioSource.Play();
		changeRoutine = null;
	}

	private void SetCandle(int index, bool lit)
	{
		if (index >= 0 && index < candles.Length && candles[index] != null)
			candles[index].SetActive(lit);
	}
}
