using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines on an object of its own, so they go on after their caller is disabled.
/// </summary>
public class CoroutinesHandler : MonoBehaviour
{
	/// <summary>The shared runner (made on first use).</summary>
	public static CoroutinesHandler Instance => StaticInstanceHandler<CoroutinesHandler>.Instance;

	/// <summary>Stops a coroutine this runner started; a null one is ignored.</summary>
	public void StopRoutine(Coroutine routine)
	{
		if (routine != null)
			StopCoroutine(routine);
	}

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
