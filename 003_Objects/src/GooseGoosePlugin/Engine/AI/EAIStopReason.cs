namespace GooseGoosePlugin.Engine.AI
{
	/// <summary>
	/// Why an AI entity was despawned.
	/// </summary>
	public enum EAIStopReason : byte
	{
		NONE,
		DEAD,
		TARGET_ERROR,
		PLAYER_UPGRADE,
		MANUALLY_STOP,
		Decay
	}
}
