/*
 * Lets a map expose its roof handler to callers holding only the interface.
 */
using Handlers.GameHandlers;

public interface IMapHasRoofs
{
	RoofHandler GetRoofs();
}
