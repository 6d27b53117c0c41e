using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

/// <summary>The director's AI entities as the teleporters read them: the one standing for the local player and its target.</summary>
public partial class AIDirector
{
	/// <summary>An AI entity the director assigned: where it stands and the controller that drives it.</summary>
	public class EntityRegister
	{
		public readonly AIEntity Entity;

		public EntityRegister(AIEntity entity) => Entity = entity;

		public Vector2 Position => Entity.transform.position;

		public AIController Controller => Entity.Controller;
	}

	/// <summary>Whether the AI's game runs: some AI entity is assigned to a player.</summary>
	public bool IsGameRunning => GetAllControllerAssigned().Count > 0;

	/// <summary>The AI entity assigned to the local player; null when none is.</summary>
	public static EntityRegister GetAssignedAI()
	{
		string localId = PlayableEntity.Instance != null ? PlayableEntity.Instance.Id : null;
		AIEntity entity = localId == null ? null : GetAllControllerAssigned().FirstOrDefault(e => e.GetAssignedID.Item2 == localId);
		return entity != null ? new EntityRegister(entity) : null;
	}

	/// <summary>The local player's target: the nearest AI entity assigned to another player; null when none is.</summary>
	public static EntityRegister GetAssignedTargetAI()
	{
		PlayableEntity local = PlayableEntity.Instance;
		if (local == null)
			return null;
		AIEntity target = GetAllControllerAssigned()
			.Where(e => e.GetAssignedID.Item2 != local.Id)
			.OrderBy(e => Vector2.Distance(e.transform.position, local.transform.position))
			.FirstOrDefault();
		return target != null ? new EntityRegister(target) : null;
	}
}
