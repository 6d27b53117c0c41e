/*
 * Configuration that maps each AI entity type to a prefab.
 */
using Utilities;
using UnityEngine;

namespace GooseGoosePlugin.Engine.AI
{
	public partial class AIEntityManagerConfiguration : RaldeTra
	{
		public SerializableDictionary<EAIEntityType, GameObject> prefabs;
	}
}
