namespace Handlers.GameHandlers;

public partial class GameModeSetup_TLC
{
	/// <summary>Seconds a downed player waits before respawning.</summary>
	public float RespawnCooldown = 10f;

	/// <summary>Whether a revived player is safe from the reaper for a moment.</summary>
	public bool ReviveInvulnerability;

	/// <summary>The speed factor inside a safe zone.</summary>
	public float SafeZoneBuffSpeed = 1f;
}
