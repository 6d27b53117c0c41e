using System.Collections;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>Shakes the gamepad for a while when the player interacts.</summary>
public class InteractGamepadVibration : MonoBehaviour
{
	public static InteractGamepadVibration Instance { get; private set; }

	private Coroutine stopRoutine;

	private void Awake()
	{
		Instance = this;
	}

	private void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	/// <summary>Runs the gamepad's motors at the speeds given for the duration (seconds).</summary>
	public void EnableVibration(float lowFrequency, float highFrequency, float duration)
	{
		Gamepad gamepad = Gamepad.current;
		if (gamepad == null)
			return;
		gamepad.SetMotorSpeeds(lowFrequency, highFrequency);
		if (stopRoutine != null)
			StopCoroutine(stopRoutine);
		stopRoutine = StartCoroutine(CStop(gamepad, duration));
	}

	private IEnumerator CStop(Gamepad gamepad, float duration)
	{
		yield return new WaitForSecondsRealtime(duration);
		gamepad.ResetHaptics();
		stopRoutine = null;
	}
}
