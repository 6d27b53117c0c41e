using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines on an object of its own, so they go on after their caller is disabled.
/// </summary>
public class CoroutinesHandler : MonoBehaviour
{
	public static Coroutine StartStaticCoroutine(IEnumerator _routine, Action _onDone)
	{
		return StaticInstanceHandler<CoroutinesHandler>.Instance.StartCoroutine(CoroutinesHandler.Run(_routine, _onDone));
	}

	private static IEnumerator Run(IEnumerator _routine, Action _onDone)
	{
		yield return _routine;
		_onDone?.Invoke();
	}
}
