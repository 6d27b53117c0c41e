/*
 * Lets a map supply the corpse prefab it uses for splatter bodies.
 */
using Handlers.GameHandlers;

public interface IMapHasCorpseSplatter
{
	BodyHandler GetSplatterCorpsePrefab();
}
