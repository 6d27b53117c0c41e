/*
 * Lets a map expose its teleporter feature to callers holding only the interface.
 */
using Handlers.Eagleton;

public interface IMapHasTeleporters
{
	TeleporterMapFeature GetTeleporter();
}
