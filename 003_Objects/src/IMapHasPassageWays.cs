/*
 * Lets a map expose its passageways feature to callers holding the interface.
 */
using Handlers.GameHandlers.SpecialBehaviour;

public interface IMapHasPassageWays
{
	PassageWaysMapFeature GetPassageWays();
}
