using GooseGoosePlugin.Engine.AI;
using Handlers.GameHandlers.PlayerHandlers;

/// <summary>What an entity needs for an AI of the kind to act through it: to be alive and not a spectator.</summary>
public class AIEntityRequirement
{
	public EAIEntityType Type;

	public bool HasRequirement(PlayableEntity entity) => entity != null && entity.IsAlive && !entity.IsSpectator;
}
