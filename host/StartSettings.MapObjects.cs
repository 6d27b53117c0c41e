using System.Collections.Generic;

namespace Host
{
    public static partial class StartSettings
    {
        /// <summary>
        /// The map features the room's game plays with on each map (the scene's GameModeController): each map's own
        /// (Nexus Colony's shuttle and teleporter, the monster's destroyable buildings, Mother Goose's airlock, Ancient Sands'
        /// sandstorm and passages, the basement's fog); the master turns them on for every client when the map loads.
        /// </summary>
        public static IEnumerable<EMapFeature> MapFeatures(EMap map) => map switch
        {
            EMap.NexusColony => new[] { EMapFeature.Shuttle, EMapFeature.Teleporter },
            EMap.Godzilla => new[] { EMapFeature.DestroyableBuildings },
            EMap.MotherGoose => new[] { EMapFeature.Airlock },
            EMap.AncientSands => new[] { EMapFeature.Sandstorm, EMapFeature.PassageWays },
            EMap.Basement => new[] { EMapFeature.Fog },
            _ => new EMapFeature[0]
        };

        /// <summary>The rubble a destroyed building may leave, and the sides the monster may strike it from.</summary>
        public static readonly GodzillaDestroyedBuildingType[] BuildingRubble = { GodzillaDestroyedBuildingType.GenericRubble0 };
        public static readonly GodzillaAttackOrientation[] BuildingAttacks = { GodzillaAttackOrientation.TopLeftFacingRight };

        /// <summary>Eagleton's pressurized doors: the IO room's.</summary>
        public static readonly EEagletonEvent[] PressurizedDoors = { EEagletonEvent.PRESSURIZED_DOOR_IO };

        /// <summary>The carnival's rollercoaster starts at its north platform.</summary>
        public const bool RollercoasterAtNorth = true;
    }
}
