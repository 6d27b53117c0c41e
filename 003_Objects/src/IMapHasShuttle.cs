/*
 * Lets a map expose its shuttle feature to callers holding only the interface.
 */
using Handlers.GameHandlers.SpecialBehaviour;

public interface IMapHasShuttle
{
	ShuttleMapFeature GetShuttle();
}
