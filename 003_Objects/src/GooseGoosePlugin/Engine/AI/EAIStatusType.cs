namespace GooseGoosePlugin.Engine.AI
{
	/// <summary>
	/// The status a module sets on the AI entities (AIEntityManager.OnModuleStatus).
	/// </summary>
	public enum EAIStatusType : byte
	{
		FREEZE,
		UNFREEZE
	}
}
