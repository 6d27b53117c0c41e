/*
 * Lets a map expose its smog sabotage handler to callers holding the interface.
 */
using Handlers.GameHandlers.SpecialBehaviour.SabotageHandlers;

public interface IMapHasSmog
{
	SmogHandler GetSmog();
}
