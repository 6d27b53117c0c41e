namespace GooseGoosePlugin.Engine.AI
{
	public partial class AIEntityManagerMapData
	{
		/// <summary>The AIs the map places itself, spawned when the map starts.</summary>
		public AIEntityData[] Cache = new AIEntityData[0];
	}
}
