namespace GooseGoosePlugin.Engine.AI
{
	/// <summary>
	/// The AI events the AI entity manager sends and receives.
	/// </summary>
	public enum EAIEventType : byte
	{
		SPAWN,
		DESPAWN,
		MOVEMENT,
		TELEPORT,
		CONTACT,
		GENERATE_EFFECT,
		PROPERTY_UPDATE,
		MODULE_MODIFIERS_GLOBAL_UPDATE,
		MODULE_STATUS
	}
}
