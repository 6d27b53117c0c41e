/*
 * Map data holding a list of 2D spawn positions for AI entities.
 */
using UnityEngine;

namespace GooseGoosePlugin.Engine.AI
{
	public partial class AIEntityManagerMapData : RaldeTra
	{
		public Vector2[] spawnPositions;
	}
}
