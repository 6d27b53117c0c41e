using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Coroutine helpers: wait until a condition holds, or for some seconds, then act.
/// </summary>
public static class IEnumUtils
{
	public static IEnumerator WaitUntil(Func<bool> condition, Action then = null)
	{
		while (!condition())
		{
			yield return null;
		}
		then?.Invoke();
	}

	public static IEnumerator SecondsDelay(float seconds, Action then)
	{
		yield return new WaitForSeconds(seconds);
		then?.Invoke();
	}
}
