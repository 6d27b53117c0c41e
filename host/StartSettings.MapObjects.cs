using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static partial class StartSettings
    {
        /// <summary>
        /// The map features the room's game plays with on each map (the scene's GameModeController): each map's own
        /// (Nexus Colony's shuttle and teleporter, the monster's destroyable buildings, Mother Goose's airlock, the Jungle Temple's
        /// passages, Ancient Sands' sandstorm and passages, the basement's fog and rose door); the master turns them on for every client when the map loads.
        /// </summary>
        public static IEnumerable<EMapFeature> MapFeatures(EMap map) => map switch
        {
            EMap.NexusColony => new[] { EMapFeature.Shuttle, EMapFeature.Teleporter },
            EMap.Godzilla => new[] { EMapFeature.DestroyableBuildings },
            EMap.MotherGoose => new[] { EMapFeature.Airlock },
            EMap.JungleTemple => new[] { EMapFeature.PassageWays },
            EMap.AncientSands => new[] { EMapFeature.Sandstorm, EMapFeature.PassageWays },
            EMap.Basement => new[] { EMapFeature.Fog, EMapFeature.RoseDoor },
            _ => new EMapFeature[0]
        };

        /// <summary>How far a player reaches a map's object from (the zone it is used from, centred on it; map units).</summary>
        public static readonly Vector2 Reach = new Vector2(2f, 2f);

        /// <summary>
        /// Nexus Colony's teleporters, by id: their pads (map units; the first a second's walk right of the start) and the
        /// pad each sends the player to, both ways.
        /// </summary>
        public static readonly (string id, Vector2 place, string connectsTo)[] Teleporters =
        {
            ("Laboratory", new Vector2(3.5f, 0f), "Docks"),
            ("Docks", new Vector2(-12f, -8f), "Laboratory")
        };

        /// <summary>
        /// Nexus Colony's shuttle: its docks (the right one, where it stands first, below the start), the console at each
        /// that opens its panel (a unit above its dock, in reach of a player standing on the dock, where a ride leaves it and
        /// where the panel finds the shuttle's side; map units), and the panel's send and exit buttons on the screen (centre
        /// and size, pixels).
        /// </summary>
        public static readonly Vector2 ShuttleRightDock = new Vector2(0f, -5f);
        public static readonly Vector2 ShuttleLeftDock = new Vector2(-10f, -5f);
        public static readonly Vector2 ShuttleRightConsole = new Vector2(0f, -4f);
        public static readonly Vector2 ShuttleLeftConsole = new Vector2(-10f, -4f);
        public static readonly Rect ShuttleSendButton = new Rect(1600, 620, 200, 100);
        public static readonly Rect ShuttleExitButton = new Rect(1600, 500, 200, 100);

        /// <summary>The airlock's consoles: the inner door's a second's walk right of the start, the outer door's a second further (map units).</summary>
        public static readonly Vector2 AirlockInnerConsole = new Vector2(3.5f, 0f);
        public static readonly Vector2 AirlockOuterConsole = new Vector2(6.5f, 0f);

        /// <summary>The passage's two ends: one a second's walk right of the start, the other far up the map (map units).</summary>
        public static readonly Vector2[] PassageEnds = { new Vector2(3.5f, 0f), new Vector2(-6f, 9f) };

        /// <summary>The two joined vents of the maps that have vents: a second's walk left of the start, and further down (map units).</summary>
        public static readonly Vector2[] Vents = { new Vector2(-3.5f, 0f), new Vector2(-8f, -4f) };

        /// <summary>The rubble a destroyed building may leave, and the sides the monster may strike it from.</summary>
        public static readonly GodzillaDestroyedBuildingType[] BuildingRubble = { GodzillaDestroyedBuildingType.GenericRubble0 };
        public static readonly GodzillaAttackOrientation[] BuildingAttacks = { GodzillaAttackOrientation.TopLeftFacingRight };

        /// <summary>Eagleton's pressurized doors: the IO room's, 4 units right of the start, with its trigger 4 x 2 units round it.</summary>
        public static readonly EEagletonEvent[] PressurizedDoors = { EEagletonEvent.PRESSURIZED_DOOR_IO };
        public static readonly Vector2 PressurizedDoorPlace = new Vector2(4f, 0f);
        public static readonly Vector2 PressurizedDoorTrigger = new Vector2(4f, 2f);

        /// <summary>The carnival's rollercoaster starts at its north platform.</summary>
        public const bool RollercoasterAtNorth = true;

        /// <summary>
        /// The carnival's objects (map units): its two popcorn machines (the first a second's walk right of the start), the
        /// wheel of effects (a second's walk left) and the rollercoaster's north and south platforms (a second's walk down,
        /// and far down the map).
        /// </summary>
        public static readonly Vector2[] PopcornMachines = { new Vector2(3.5f, 0f), new Vector2(8f, 4f) };
        public static readonly Vector2 WheelOfEffects = new Vector2(-3.5f, 0f);
        public static readonly Vector2 RollercoasterNorthPlatform = new Vector2(0f, -3.5f);
        public static readonly Vector2 RollercoasterSouthPlatform = new Vector2(0f, -20f);

        /// <summary>The rollercoaster's four seats, in its cart at the north platform.</summary>
        public static readonly Vector2[] RollercoasterSeats = { new Vector2(-0.6f, -5f), new Vector2(-0.2f, -5f), new Vector2(0.2f, -5f), new Vector2(0.6f, -5f) };

        /// <summary>Where a rider gets off the rollercoaster: the west and east exits of its north platform, and of its south one.</summary>
        public static readonly Vector2[] RollercoasterNorthExits = { new Vector2(-2.5f, -3.5f), new Vector2(2.5f, -3.5f) };
        public static readonly Vector2[] RollercoasterSouthExits = { new Vector2(-2.5f, -20f), new Vector2(2.5f, -20f) };
    }
}
