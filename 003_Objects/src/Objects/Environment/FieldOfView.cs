using Handlers.GameHandlers.SpecialBehaviour;
using UnityEngine;

namespace Objects.Environment
{
	/// <summary>
	/// The players' field of view as the lights see it: its mesh is FogOfWar's, so refreshing it
	/// recomputes every fog-of-war mesh in the scene at once, past its every-X-frames timer.
	/// </summary>
	public static class FieldOfView
	{
		public static void RefreshMeshAll()
		{
			foreach (var fogOfWar in Object.FindObjectsOfType<FogOfWar>())
				fogOfWar.UpdateFieldOfView(true);
		}
	}
}
