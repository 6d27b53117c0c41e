using System;
using System.Linq;
using Assets.Scripts.Managers.GameManagers.Maps.Carnival;
using APIs.DragAndDrop;
using Handlers;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.PlayerHandlers.ProximityHandlers;
using Handlers.GameHandlers.SpecialBehaviour;
using Handlers.GameHandlers.SpecialBehaviour.SabotageHandlers;
using Managers.GameManagers;
using Managers.MapManagers;
using Photon.Pun;
using Prefabs.UI.Task_Panels.Carnival;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using Utilities;
using static Host.SceneBuilder;
using Object = UnityEngine.Object;

namespace Host
{
    public static partial class MatchScene
    {
        /// <summary>
        /// The scene objects that the map's own manager reads when it loads and when the game starts: its view (the
        /// features' RPCs travel on it), its events module, the mode's map features (GameModeController, values in
        /// StartSettings) and each map's own features, machines and panels.
        /// </summary>
        static partial void BuildMapObjects(MapManager manager, GameObject map)
        {
            if (manager.GetComponent<PhotonView>() == null) map.AddComponent<PhotonView>();
            Type events = manager.GetType().Assembly.GetTypes().FirstOrDefault(type => type.Name == manager.GetType().Name.Replace("Manager", "Events") && typeof(Component).IsAssignableFrom(type));
            if (events != null && manager.GetComponent(events) == null) map.AddComponent(events);
            Child<GameModeController>(map, "Game Mode Controller").SetMapFeatures(StartSettings.MapFeatures(Managers.MainManager.I.GetCurrentMap()));

            switch (manager)
            {
                case NexusColonyManager:
                    Set(manager, "shuttleMapFeature", Shuttle(map));
                    Set(manager, "teleporterNexusMapFeature", Teleporters(map));
                    break;
                case CarnivalManager carnival:
                    Carnival(carnival, map);
                    break;
                case GodzillaManager:
                    GodzillaMapFeature godzilla = Feature<GodzillaMapFeature>(map, "Godzilla", EMapFeature.DestroyableBuildings);
                    Set(godzilla, "godzillaSpawnLocations", new Animator[0]);
                    Set(godzilla, "plasmaBeams", new PlasmaBeamHandler[0]);
                    Set(manager, "godzillaMapFeature", godzilla);
                    Set(manager, "buildingDestructionAnimator", Child<Animator>(map, "Building Destruction"));
                    Set(manager, "targetBuildings", new[] { Building(map, "Town Hall") });
                    Set(manager, "rubblePrefabs", new[] { Child(Prefabs(map), "Rubble") });
                    Set(manager, "litterPrefabs", new LitterPickup[0]);
                    Set(manager, "litterSpawns", new Transform[0]);
                    break;
                case MotherGooseManager:
                case BlackSwanManager:
                    Set(manager, "airLockMapFeature", Airlock((IMapHasAirlock)manager, map));
                    break;
                case JungleTempleManager:
                    Set(manager, "passageWaysFeature", Passages(map));
                    break;
                case AncientSandsManager sands:
                    Set(manager, "passageWaysFeature", Passages(map));
                    SandstormMapFeature sandstorm = Feature<SandstormMapFeature>(map, "Sandstorm", EMapFeature.Sandstorm);
                    SmogHandler smog = Child<SmogHandler>(sandstorm.gameObject, "Smog");
                    Set(smog, "smogEffect", Child(smog.gameObject, "Smog Effect"));
                    smog.transform.Find("Smog Effect").gameObject.SetActive(false);
                    // Its enabled flag is the storm's state (SandstormMapFeature): no storm until one starts.
                    smog.enabled = false;
                    Set(sandstorm, "smogHandler", smog);
                    Set(manager, "sandstormMapFeature", sandstorm);
                    // The warlock's panel, closed until a warlock opens it.
                    GameObject warlock = Child(map, "Warlock Panel");
                    warlock.SetActive(false);
                    sands.warlockPanelHandler = Parts(warlock.AddComponent<WarlockPanelHandler>());
                    Child<Handlers.Network.ImpostorPanelHandler>(map, "Impostor Panel");
                    break;
                case EagletonManager:
                    Set(manager, "pressurizedDoors", PressurizedDoors(map));
                    break;
                case MallManager:
                    // The mall's data of the level played, which its room updates read.
                    Set(manager, "mallDataHandler", Child<MallDataHandler>(map, "Mall Data"));
                    break;
                case BasementManager:
                    FogMapFeature fog = Feature<FogMapFeature>(map, "Fog", EMapFeature.Fog);
                    Set(fog, "fogSprite", fog.gameObject.AddComponent<SpriteRenderer>());
                    Set(manager, "fogFeature", fog);
                    Set(manager, "roseDoorFeature", Feature<RoseDoorMapFeature>(map, "Rose Door", EMapFeature.RoseDoor));
                    break;
            }
            if (manager is IMapHasVents) Vents(manager, map);
        }

        /// <summary>
        /// The map's vents (the maps that have vents): two joined ones near the start (StartSettings), each with its opening's
        /// animator, its button, its arrows' container (an arrow to each vent it is joined to, from the vent arrow's sprite
        /// among the resources), its anchor and its room (the map's first), used in reach (VentHandler.Use).
        /// </summary>
        static void Vents(MapManager manager, GameObject map)
        {
            Resources.Add("VentArrow", Picture());
            GameObject root = Child(map, "Vents");
            var vents = new Handlers.GameHandlers.VentHandlers.VentHandler[StartSettings.Vents.Length];
            for (int i = 0; i < vents.Length; i++)
            {
                var vent = Child<Handlers.GameHandlers.VentHandlers.VentHandler>(root, "Vent " + i);
                vent.transform.position = StartSettings.Vents[i];
                vent.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
                vent.gameObject.AddComponent<PolusVentButton>();
                Child<Animator>(vent.gameObject, "Transparent");
                Child(vent.gameObject, "VentArrowContainer");
                vent.attachmentAnchorPoint = Child(vent.gameObject, "Anchor");
                vent.ventId = i.ToString();
                vent.ventLocation = manager.startingLocationName;
                Usable(vent.gameObject, "Use", StartSettings.Vents[i], vent.Use);
                vents[i] = vent;
            }
            for (int i = 0; i < vents.Length; i++) vents[i].connectedVents = new[] { vents[(i + 1) % vents.Length] };
        }

        /// <summary>A map feature, identified as the map's code looks it up.</summary>
        static T Feature<T>(GameObject map, string name, EMapFeature identifier) where T : MapFeature
        {
            T feature = Child<T>(map, name);
            Set(feature, "featureIdentifier", identifier);
            return feature;
        }

        /// <summary>
        /// An object of the map a player uses from within its reach (E, or the HUD's use button): its interactable, lit
        /// while the player is in reach (its glow), and the zone it is used from, at its place (StartSettings).
        /// </summary>
        static Interactable Usable(GameObject parent, string name, Vector2 place, UnityEngine.Events.UnityAction use = null)
        {
            GameObject usable = Child(parent, name);
            usable.transform.position = place;
            var interactable = usable.AddComponent<Interactable>();
            interactable.interactable = true;
            interactable.onClick = new UnityEngine.Events.UnityEvent();
            if (use != null) interactable.onClick.AddListener(use);
            Child<SpriteRenderer>(usable, "GlowEffect");
            Proximity zone = Child<Proximity>(usable, "Proximity");
            BoxCollider2D reach = zone.gameObject.AddComponent<BoxCollider2D>();
            reach.isTrigger = true;
            reach.size = StartSettings.Reach;
            Set(zone, "parentInteractable", interactable);
            Set(zone, "proximityCollider", reach);
            return interactable;
        }

        /// <summary>
        /// Nexus Colony's shuttle between its two docks (StartSettings): the shuttle itself, the spot each dock's trip lands
        /// the player on, its decontamination count, and at each dock a console; used, the console opens the shuttle's
        /// activation panel (closed by a meeting) with the shuttle's panel for that dock, whose button sends the shuttle
        /// with the player in it to the other dock, and whose exit lets the player out there.
        /// </summary>
        static ShuttleMapFeature Shuttle(GameObject map)
        {
            ShuttleMapFeature shuttle = Feature<ShuttleMapFeature>(map, "Shuttle", EMapFeature.Shuttle);
            Animator craft = Child<Animator>(shuttle.gameObject, "Craft");
            // A dock's console opens the panel named by its dock, whose trip lands at the other dock, on that panel's
            // landing: there the landed status keeps the panel's side, so its exit (ClosePanel, at ToPosition) lets the player out.
            shuttle.RightLanding = Child(shuttle.gameObject, "Right Panel's Landing").transform;
            shuttle.RightLanding.position = StartSettings.ShuttleLeftDock;
            shuttle.LeftLanding = Child(shuttle.gameObject, "Left Panel's Landing").transform;
            shuttle.LeftLanding.position = StartSettings.ShuttleRightDock;
            GameObject canvas = Canvas(map, "Shuttle Canvas");
            shuttle.Hud.ShuttleDecontaminationTimerText = Graphic<TextMeshProUGUI>(canvas, "Decontamination Timer");
            shuttle.Hud.ShuttleDecontaminationTimerText.gameObject.SetActive(false);
            ShuttleActivationPanel activation = Graphic<ShuttleActivationPanel>(canvas, "Shuttle Activation Panel");
            activation.gameObject.SetActive(false);
            ShuttlePanel panel = activation.gameObject.AddComponent<ShuttlePanel>();
            Set(panel, "shuttleMapFeature", shuttle);
            Set(panel, "panelAnimator", craft);
            panel.leftPosition = StartSettings.ShuttleLeftDock;
            panel.rightPosition = StartSettings.ShuttleRightDock;
            Button send = Button(activation.gameObject, "Send", StartSettings.ShuttleSendButton);
            send.onClick.AddListener(panel.ButtonPressed);
            send.onClick.AddListener(shuttle.Send);
            Set(panel, "button", send.GetComponent<Image>());
            Set(panel, "buttonImages", new[] { Picture(), Picture(), Picture() });
            Set(panel, "audioSource", activation.gameObject.AddComponent<AudioSource>());
            Set(panel, "shuttleStatus", Graphic<TextMeshProUGUI>(activation.gameObject, "Status"));
            Button(activation.gameObject, "Exit", StartSettings.ShuttleExitButton).onClick.AddListener(panel.ClosePanel);
            foreach ((string name, Vector2 place, ShuttlePanel.PanelType type) in new[] {
                ("Right Console", StartSettings.ShuttleRightConsole, ShuttlePanel.PanelType.RightPanel),
                ("Left Console", StartSettings.ShuttleLeftConsole, ShuttlePanel.PanelType.LeftPanel) })
                Usable(shuttle.gameObject, name, place, () => { activation.Open(); panel.OpenPanel((int)type); });
            return shuttle;
        }

        /// <summary>
        /// The airlock (its own view carries its doors to every client): its inner door, open to the ship, and its outer
        /// door, shut on space; the cargo bay's lever panel (closed) whose state the doors read; where a player lost to space
        /// goes and its body floats; and the consoles a player closes the inner door and opens the outer one at (through
        /// the map's airlock, StartSettings' places).
        /// </summary>
        static AirlockMapFeature Airlock(IMapHasAirlock manager, GameObject map)
        {
            AirlockMapFeature airlock = Feature<AirlockMapFeature>(map, "Airlock", EMapFeature.Airlock);
            airlock.gameObject.AddComponent<PhotonView>();
            Animator inner = Child<Animator>(airlock.gameObject, "Inner Door");
            inner.SetBool("IsOpen", true);
            Set(airlock, "innerDoor", inner);
            Set(airlock, "outerDoor", Child<Animator>(airlock.gameObject, "Outer Door"));
            GameObject cargoBay = Child(airlock.gameObject, "Cargo Bay Panel");
            cargoBay.SetActive(false);
            Set(airlock, "cargoBayIO", cargoBay.AddComponent<Prefabs.UI.Task_Panels.OpenCargoBay_IO>());
            Set(airlock, "spaceDeathDestination", Child(airlock.gameObject, "Space").transform);
            Set(airlock, "spaceDeathBodySpawn", Child(airlock.gameObject, "Space Body").transform);
            Usable(airlock.gameObject, "Inner Door Console", StartSettings.AirlockInnerConsole, () => manager.GetAirlock().SendCloseInnerDoor());
            Usable(airlock.gameObject, "Outer Door Console", StartSettings.AirlockOuterConsole, () => manager.GetAirlock().SendOpenOuterDoor());
            return airlock;
        }

        /// <summary>
        /// Nexus Colony's teleporters (StartSettings): each a pad used in reach, outlined while the player is in reach,
        /// sending the player to the pad it connects to; their sound plays on the map's audio.
        /// </summary>
        static TeleporterNexusMapFeature Teleporters(GameObject map)
        {
            Set(Child<MapAudioMapFeature>(map, "Map Audio"), "audioSource", map.AddComponent<AudioSource>());
            TeleporterNexusMapFeature feature = Feature<TeleporterNexusMapFeature>(map, "Teleporter", EMapFeature.Teleporter);
            var table = new SerializableDictionary<string, Handlers.Eagleton.TeleporterMapFeature.TeleportLocation>();
            foreach ((string id, Vector2 place, string connectsTo) in StartSettings.Teleporters)
            {
                object location = new Handlers.Eagleton.TeleporterMapFeature.TeleportLocation();
                Interactable pad = Usable(feature.gameObject, id, place);
                pad.gameObject.AddComponent<Handlers.Eagleton.SpriteOutlineController>();
                Set(location, "worldLocation", (Vector3)place);
                Set(location, "interactableObject", pad);
                Set(location, "nameOfRoom", id);
                Set(location, "connectingTeleporterID", connectsTo);
                Set(location, "enabledInGamemodeByDefault", (EGameMode[])Enum.GetValues(typeof(EGameMode)));
                Set(location, "teleporterDimension", EMapDimension.Normal);
                table.Add(id, (Handlers.Eagleton.TeleporterMapFeature.TeleportLocation)location);
            }
            Set(feature, "teleporters", table);
            Set(feature, "audioSource", feature.gameObject.AddComponent<AudioSource>());
            return feature;
        }

        /// <summary>Eagleton's pressurized doors (the IO room's, StartSettings), with their shared timer and each one's trigger.</summary>
        static Handlers.Eagleton.EagletonPressurizedDoors PressurizedDoors(GameObject map)
        {
            var doors = Child<Handlers.Eagleton.EagletonPressurizedDoors>(map, "Pressurized Doors");
            doors.gameObject.AddComponent<Utilities.SmartTimer>();
            Type doorType = doors.GetType().GetNestedType("PressurizedDoor", System.Reflection.BindingFlags.NonPublic);
            var table = (System.Collections.IDictionary)Activator.CreateInstance(typeof(SerializableDictionary<,>).MakeGenericType(typeof(EEagletonEvent), doorType));
            foreach (EEagletonEvent id in StartSettings.PressurizedDoors)
            {
                object door = Activator.CreateInstance(doorType);
                Animator animator = Child<Animator>(doors.gameObject, id.ToString());
                animator.transform.position = StartSettings.PressurizedDoorPlace;
                Set(door, "animator", animator);
                Set(door, "collider", animator.gameObject.AddComponent<BoxCollider2D>());
                // The trigger round the door, which the local player walks into and out of.
                Handlers.Eagleton.PressurizedDoorTrigger trigger = Child<Handlers.Eagleton.PressurizedDoorTrigger>(animator.gameObject, "Trigger");
                BoxCollider2D zone = trigger.gameObject.AddComponent<BoxCollider2D>();
                zone.isTrigger = true;
                zone.size = StartSettings.PressurizedDoorTrigger;
                Set(trigger, "doors", doors);
                Set(trigger, "door", id);
                table.Add(id, door);
            }
            Set(doors, "doors", table);
            Set(doors, "sfx", new AudioClip[0]);
            return doors;
        }

        /// <summary>The passages (one, shut) that open to a player: each end, used, takes the player to the other (StartSettings).</summary>
        static PassageWaysMapFeature Passages(GameObject map)
        {
            PassageWaysMapFeature passages = Feature<PassageWaysMapFeature>(map, "Passage Ways", EMapFeature.PassageWays);
            GameObject passage = Child(passages.gameObject, "Passage");
            passage.SetActive(false);
            for (int end = 0; end < 2; end++)
            {
                Vector3 other = StartSettings.PassageEnds[1 - end];
                Usable(passage, "End " + end, StartSettings.PassageEnds[end], () => PlayableEntity.Instance.Teleport(other));
            }
            Set(passages, "passages", new[] { passage });
            return passages;
        }

        /// <summary>The map's prefabs: under an inactive holder, so only their copies run.</summary>
        static GameObject Prefabs(GameObject map)
        {
            GameObject prefabs = Child(map, "Map Prefabs");
            prefabs.SetActive(false);
            return prefabs;
        }

        /// <summary>A building the monster can destroy: standing (before), in rubble (after), its ground.</summary>
        static GodzillaManager.TargetBuilding Building(GameObject map, string name)
        {
            GameObject building = Child(map, name);
            var target = new GodzillaManager.TargetBuilding
            {
                validDestroyedTypes = StartSettings.BuildingRubble,
                validAttackOrientations = StartSettings.BuildingAttacks,
                buildingBefore = Child(building, "Before"),
                buildingAfter = Child(building, "After"),
                objectsToDisableOnDestroy = Child(building, "Standing Objects"),
                destructionCollider = Child<BoxCollider2D>(building, "Ground"),
                taskPanels = new Handlers.GameHandlers.TaskHandlers.TaskPanelHandler[0],
                interactables = new GodzillaManager.TargetBuildingInteractable[0]
            };
            target.buildingAfter.SetActive(false);
            return target;
        }

        /// <summary>
        /// The carnival: its two popcorn panels and popcorn machines, the wheel of effects, the concussion's volume and
        /// voice mixer, the tickets' display and the rollercoaster (at the platforms StartSettings names, with their exits).
        /// </summary>
        static void Carnival(CarnivalManager carnival, GameObject map)
        {
            GameObject panels = Canvas(map, "Carnival Panels");
            GameObject machines = Root("Popcorn Machines");
            int index = 0;
            foreach (string name in new[] { "makePopcornIO_1", "makePopcornIO_2" })
            {
                MakePopcorn_IO popcorn = Graphic<MakePopcorn_IO>(panels, name);
                Set(popcorn, "animator", popcorn.gameObject.AddComponent<Animator>());
                Set(popcorn, "cookButton", Button(popcorn.gameObject, "Cook", new Rect(960, 540, 200, 80)));
                popcorn.gameObject.SetActive(false);
                Set(carnival, name, popcorn);
                // The machines stand apart from the map's view, each used through its own reach (StartSettings).
                Interactable use = Usable(machines, "Popcorn Machine " + name[^1], StartSettings.PopcornMachines[index++]);
                PopcornMachine machine = use.gameObject.AddComponent<PopcornMachine>();
                Set(machine, "animator", machine.gameObject.AddComponent<Animator>());
                use.onClick.AddListener(machine.Pop);
                Set(machine, "interactable", use);
            }
            WheelOfEffects_IO wheel = Graphic<WheelOfEffects_IO>(panels, "Wheel Of Effects");
            Set(wheel, "wheel", Graphic<Image>(wheel.gameObject, "Wheel"));
            Set(wheel, "spinFunction", new ExponentialSpinFunction());
            Set(wheel, "spinButton", Button(wheel.gameObject, "Spin", new Rect(960, 300, 200, 80)));
            Set(wheel, "ticketDisplay", Graphic<TextMeshProUGUI>(wheel.gameObject, "Tickets"));
            wheel.gameObject.SetActive(false);
            Set(carnival, "wheelOfEffectsIO", wheel);
            Set(carnival, "wheelOfEffectsInteractable", Usable(map, "Wheel Of Effects", StartSettings.WheelOfEffects, wheel.Open));
            Volume volume = Child<Volume>(map, "Concussion Volume");
            volume.profile.components.Add(ScriptableObject.CreateInstance<Vignette>());
            Set(carnival, "concussionVolume", volume);
            Set(carnival, "concussedVoiceMixer", new AudioMixerGroup { audioMixer = new AudioMixer() });
            object display = Get(carnival, "ticketDisplay");
            Set(display, "background", Graphic<Image>(panels, "Ticket Background"));
            Set(display, "ticketNumberText", Graphic<TextMeshProUGUI>(panels, "Ticket Number"));
            Set(carnival, "ticketDisplay", display);
            RollercoasterMapFeature ride = Feature<RollercoasterMapFeature>(map, "Rollercoaster", EMapFeature.RollercoasterStart);
            ride.SetIsAtNorthPlatform(StartSettings.RollercoasterAtNorth);
            // Its cart (which a rider's body passes through), its seats and the tracks by the platforms; the player's parts a rider reads.
            Set(ride, "cartObject", Child<BoxCollider2D>(ride.gameObject, "Cart").gameObject);
            var seats = new GameObject[StartSettings.RollercoasterSeats.Length];
            for (int i = 0; i < seats.Length; i++)
            {
                Child<Animator>(seats[i] = Child(ride.gameObject, "Seat " + i), "Seat Animator");
                seats[i].transform.position = StartSettings.RollercoasterSeats[i];
            }
            Set(ride, "playerSeatObjects", seats);
            Set(ride, "fakeGeeseBodies", new SpriteRenderer[0]);
            Set(ride, "miscellaneousCartObjects", new GameObject[0]);
            Set(ride, "northPlatformExposedTrack", Child<BoxCollider2D>(ride.gameObject, "North Track"));
            Set(ride, "southPlatformExposedTrack", Child<BoxCollider2D>(ride.gameObject, "South Track"));
            // Where a rider gets off, at each platform its west and east exit (StartSettings).
            foreach ((string field, Vector2[] places) in new[] { ("northExitingPositions", StartSettings.RollercoasterNorthExits), ("southExitingPositions", StartSettings.RollercoasterSouthExits) })
                Set(ride, field, places.Select((place, i) => { Transform exit = Child(ride.gameObject, field + " " + i).transform; exit.position = place; return exit; }).ToArray());
            GameObject rider = ((PlayerSpawner)Get(carnival, "playerSpawner")).explorePlayerPrefab;
            rider.AddComponent<ThirdPersonPlayerController>();
            rider.AddComponent<BindableSprite>();
            // The rider's look in its seat, shown while it rides.
            Child<SpriteRenderer>(rider, "ServerSprite").gameObject.SetActive(false);
            // The player's customization object, hidden while it rides and shown again as it gets off.
            Child(rider, "Edit Geese Customization");
            // The use key (E) takes a rider off the ride (its hint to mobile players names E); for anyone else it does nothing.
            Key(InputManager.EInputAction_GameControls.Use, ride, ride.AttemptToLeaveRollercoaster);
            // Each platform's interactable boards the ride there, then hands the use over to the other platform.
            foreach ((string field, Vector2 place) in new[] { ("northPlatformInteractable", StartSettings.RollercoasterNorthPlatform), ("southPlatformInteractable", StartSettings.RollercoasterSouthPlatform) })
            {
                Interactable platform = Usable(ride.gameObject, field, place, ride.AttemptToBoardRollercoaster);
                platform.onClick.AddListener(ride.ClickedOnPlatformInteractable);
                Set(ride, field, platform);
            }
            Set(carnival, "rollercoasterFeature", ride);
            QuitParts(carnival, panels, ride);
        }

        /// <summary>A part of a canvas: an object with its rect, holding the component.</summary>
        static T Graphic<T>(GameObject parent, string name) where T : Component
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent.transform, false);
            return go.AddComponent<T>();
        }

        static object Get(object component, string field)
        {
            for (Type type = component.GetType(); type != null; type = type.BaseType)
                if (type.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly) is { } info)
                    return info.GetValue(component);
            throw new MissingFieldException(component.GetType().Name, field);
        }
    }
}
