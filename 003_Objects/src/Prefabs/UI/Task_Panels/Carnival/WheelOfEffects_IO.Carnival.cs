namespace Prefabs.UI.Task_Panels.Carnival;

/// <summary>The wheel as the carnival map readies and resets it: at rest, no effect drawn, ready to spin.</summary>
public partial class WheelOfEffects_IO
{
	/// <summary>Readies the wheel for the map: its spin stops at the default cutoff, and it is at rest.</summary>
	public void Setup()
	{
		spinFunction.spinCutOff = SPIN_FUNCTION_CUTOFF;
		ResetIO();
	}

	/// <summary>Stops any spin and puts the wheel back at rest, its spin button shown.</summary>
	public void ResetIO()
	{
		spinnerActive = false;
		spinTimer = 0;
		wheelSpeed = 0f;
		wheelEffect = EWheelEffects.None;
		wheel.fillAmount = 0f;
		spinButton.gameObject.SetActive(true);
	}
}
