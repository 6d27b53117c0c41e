namespace GooseGoosePlugin.Engine.AI
{
	/// <summary>
	/// The effects an AI entity can generate; sent as an int. No kind is named by the game yet.
	/// </summary>
	public enum EAIEffectType
	{
		NONE
	}
}
