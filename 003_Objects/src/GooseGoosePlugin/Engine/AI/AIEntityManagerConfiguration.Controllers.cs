using System;

namespace GooseGoosePlugin.Engine.AI
{
	public partial class AIEntityManagerConfiguration
	{
		/// <summary>A kind of AI: its name, whether it moves (dynamic) and the controllers it is spawned from.</summary>
		[Serializable]
		public class AIControllerConfig
		{
			public string Name;
			public EAIEntityType AIType;
			public bool IsDynamic;
			public AIController[] Prefabs = new AIController[0];
		}

		public AIControllerConfig[] AIControllers = new AIControllerConfig[0];

		/// <summary>How many AIs of one kind may exist at once.</summary>
		public int MAX_AI_TYPE_COUNT = 32;
	}
}
