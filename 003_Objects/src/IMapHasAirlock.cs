/*
 * Lets a map expose its airlock feature and the corpse prefab it uses.
 */
using Handlers.GameHandlers;
using Handlers.GameHandlers.SpecialBehaviour;

public interface IMapHasAirlock
{
	AirlockMapFeature GetAirlock();

	BodyHandler GetSpaceCorpsePrefab();
}
