using System.ComponentModel;

/// <summary>
/// The debug panel's claw machine and sabotage values that its commands apply.
/// </summary>
public partial class SROptions
{
	[Category("Claw Machines")]
	public bool MultiClawMachineModeEnabled { get; set; }

	[Category("Claw Machines")]
	public int MaximumAvailablePausesPerClawMachine { get; set; } = 1;

	[Category("Claw Machines")]
	public float SpeedToPauseClawMachineInSeconds { get; set; } = 1f;

	[Category("Claw Machines")]
	public int ActiveClawConfig { get; set; }

	/// <summary>Seconds a sabotage lasts.</summary>
	[Category("Sabotage")]
	public int SabotageTimeLimit { get; set; } = 60;

	[Category("Sabotage")]
	public float DebugV2Percentage { get; set; }

	// The chance, in percent, of each sabotage.
	[Category("Sabotage")]
	public float DebugBurnAliveChance { get; set; }

	[Category("Sabotage")]
	public float DebugFreezeAliveChance { get; set; }

	[Category("Sabotage")]
	public float DebugMakeThemBlindChance { get; set; }

	[Category("Sabotage")]
	public float DebugOxygenDepletedChance { get; set; }

	[Category("Sabotage")]
	public float DebugPowerOutageChance { get; set; }

	[Category("Sabotage")]
	public float DebugReactorMeltDownChance { get; set; }

	[Category("Sabotage")]
	public float DebugShockAliveChance { get; set; }

	[Category("Sabotage")]
	public float DebugFakeVisorChance { get; set; }
}
