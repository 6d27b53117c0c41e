using Handlers.Eagleton;

namespace Handlers.GameHandlers.SpecialBehaviour
{
    /// <summary>
    /// The nexus colony's teleporter: a teleporter map feature of its own, apart from the map's other teleporters.
    /// </summary>
    public class TeleporterNexusMapFeature : TeleporterMapFeature
    {
    }
}
