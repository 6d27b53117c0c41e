using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

/// <summary>The AI's director: the AI entities assigned to players, and the playable entities it drives.</summary>
public partial class AIDirector : MonoBehaviour
{
	public static AIDirector Instance => StaticInstanceHandler<AIDirector>.Instance;

	public readonly List<FirstPersonEntity> PlayableEntities = new List<FirstPersonEntity>();

	/// <summary>The listed AI entities assigned to an id.</summary>
	public static List<AIEntity> GetAllControllerAssigned() =>
		PlayableEntity.PlayableEntities.Values.OfType<AIEntity>().Where(entity => entity.GetAssignedID.Item1 != 0).ToList();

	public void AddPlayableEntity(FirstPersonEntity entity)
	{
		if (entity != null && !PlayableEntities.Contains(entity))
			PlayableEntities.Add(entity);
	}
}
