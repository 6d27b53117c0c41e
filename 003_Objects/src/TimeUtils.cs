using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Clock and delay helpers: the current Unix time in seconds, and running an action after a delay on a
/// behaviour's coroutines.
/// </summary>
public static class TimeUtils
{
	public static long UnixTimeNow() => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

	/// <summary>
	/// Runs the action after delay seconds, unless the owner is disabled or destroyed first.
	/// </summary>
	public static Coroutine DelayExecution(MonoBehaviour owner, Action action, float delay) =>
		owner.StartCoroutine(Delayed(action, delay));

	/// <summary>
	/// Runs the action on the owner's object after delay seconds (such as Destroy), unless the
	/// owner is disabled or destroyed first.
	/// </summary>
	public static Coroutine DelayExecution(MonoBehaviour owner, Action<UnityEngine.Object> action, float delay) =>
		owner.StartCoroutine(Delayed(() => action(owner.gameObject), delay));

	private static IEnumerator Delayed(Action action, float delay)
	{
		yield return new WaitForSeconds(delay);
		action();
	}
}
