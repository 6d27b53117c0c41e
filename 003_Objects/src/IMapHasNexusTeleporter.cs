/*
 * Lets a map expose its nexus teleporter feature to callers holding the interface.
 */
using Handlers.GameHandlers.SpecialBehaviour;

public interface IMapHasNexusTeleporter
{
	TeleporterNexusMapFeature GetNexusTeleporter();
}
