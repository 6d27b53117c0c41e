using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.SpecialBehaviour;
using Host;
using Managers;
using Managers.GameManagers;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.Fields;

namespace Tests.Maps
{
    /// <summary>
    /// A game on each map, in the game scene host/ builds for it (the room made as the menu's create button makes it):
    /// the map loads its events module and the mode's features, its game starts and its meeting runs; the room's map
    /// events reach the map in play, and a player leaving the room is heard by the game and the map.
    /// </summary>
    public class MapTests
    {
        static Faults exceptions;

        /// <summary>The creation handler's map and mode before the test chose its own, for the tests after.</summary>
        static int chosenMap;
        static EGameMode chosenMode;
        static EMap mapBefore;

        /// <summary>The main manager with its room manager, the scenes hooked as the program hooks them, and a room made on the map.</summary>
        static GameManager CreateRoom(EMap map)
        {
            exceptions = new Faults();
            MainManager main = HostRun.HookedMainManager();
            mapBefore = MapManager.CurrentMap;
            chosenMap = GameCreator.Instance.CreateHandler.LocationIndex;
            chosenMode = GameCreator.Instance.CreateHandler.GameMode;
            HostRun.CreateRoom(main, map, EGameMode.Classic);
            Assert.Equal(Extensions.MapToScene(map), SceneManager.GetActiveScene().name);
            return GameManager.Instance;
        }

        static void Leave()
        {
            exceptions.Dispose();
            GameCreator.Instance.CreateHandler.LocationIndex = chosenMap;
            GameCreator.Instance.CreateHandler.GameMode = chosenMode;
            MapManager.CurrentMap = mapBefore;
            PlayableEntity.PlayableEntities.Clear();
            PlayerController.PlayerControllers.Clear();
            HostRun.LeaveTheRoom();
            Frames.Wait(0.1f);
        }

        /// <summary>What a map's own objects show once its game has started (its OnMapStart ran).</summary>
        static readonly Dictionary<EMap, System.Func<MapManager, bool>> started = new()
        {
            [EMap.Eagleton] = map => Object.FindObjectOfType<global::Handlers.Eagleton.EagletonPressurizedDoors>().transform.GetChild(0) is var door
                && door.GetComponent<Animator>().GetBool("Open") && !door.GetComponent<BoxCollider2D>().enabled,
            [EMap.Carnival] = map => Object.FindObjectOfType<Assets.Scripts.Managers.GameManagers.Maps.Carnival.RollercoasterMapFeature>().IsNorth(),
            [EMap.AncientSands] = map => !((global::Managers.MapManagers.AncientSandsManager)map).GetSandstorm().IsSandstormOn(),
            [EMap.Godzilla] = map => !((GodzillaManager)map).IsBuildingDestroyed(0) && ((GodzillaManager)map).GetTargetBuildings()[0].buildingBefore.activeSelf,
        };

        [Theory]
        [InlineData(EMap.GooseChapel)]
        [InlineData(EMap.NexusColony)]
        [InlineData(EMap.BlackSwan)]
        [InlineData(EMap.MotherGoose)]
        [InlineData(EMap.Lounge)]
        [InlineData(EMap.JungleTemple)]
        [InlineData(EMap.Basement)]
        [InlineData(EMap.AncientSands)]
        [InlineData(EMap.Bloodhaven)]
        [InlineData(EMap.Eagleton)]
        [InlineData(EMap.Carnival)]
        [InlineData(EMap.Godzilla)]
        [InlineData(EMap.Mall)]
        public void EachMapLoadsItsEventsAndTheModesFeaturesThenItsGameAndMeetingRunWithoutAFault(EMap map)
        {
            try
            {
                GameManager game = CreateRoom(map);
                MapManager manager = NetGameManager.Instance.CurrentMapManager;
                Assert.Equal(map + "Manager", manager.GetType().Name);
                // The map's events module is the component on the map, the one it registered.
                Assert.Contains(MapEventManager.Modules, module => module != null && module.gameObject == manager.gameObject);
                // The features the mode plays with on the map are on.
                foreach (EMapFeature played in StartSettings.MapFeatures(map))
                    Assert.True(((IMapWithFeatures)manager).GetMapFeature(played).IsEnabled);

                manager.StartGame();
                Frames.Wait(game.startGameDelay + 0.2f);
                Assert.True(game.IsInGame());
                Assert.True(!started.TryGetValue(map, out var shows) || shows(manager));
                NetGameManager.Instance.CallEmergencyMeeting(PhotonNetwork.LocalPlayer.UserId, false);
                Frames.Wait(0.2f);
                Assert.False(game.IsInGame());
                Assert.True(exceptions.Count == 0, string.Join("\n", exceptions));
            }
            finally { Leave(); }
        }

        [Fact]
        public void TheRoomsMapEventsReachTheMonstersCityItsRubbleTasksWaitForARuinAndAFallenOrUnknownBuildingIsLeftAlone()
        {
            try
            {
                GameManager game = CreateRoom(EMap.Godzilla);
                GodzillaManager city = GodzillaManager.Instance;
                Assert.False(city.IsTaskAssignable(GodzillaManager.RUBBLE_TASK_ID));
                Assert.True(city.IsTaskAssignable("any other task"));
                // The map's one task made a rubble task: while every building stands, the game hands out none.
                Object.FindObjectOfType<global::Objects.GameTask>().taskId = GodzillaManager.RUBBLE_TASK_ID;
                city.StartGame();
                Frames.Wait(game.startGameDelay + 0.2f);
                Assert.Empty(PlayerController.LocalPlayerController.GetComponent<global::Handlers.GameHandlers.TaskHandlers.EntityTaskComponent>().tasks);

                MapEventManager.Send(EGodzillaEvent.GODZILLA_START_ATTACK_WARNING, RpcTarget.All, 0, 12.5f);
                Assert.Equal(12.5f, city.GetGodzillaWarningTime());
                MapEventManager.Send(EGodzillaEvent.GODZILLA_DESTROY_BUILDING, RpcTarget.All, 0, GodzillaDestroyedBuildingType.GenericRubble0, true);
                GodzillaManager.TargetBuilding building = city.GetTargetBuildings()[0];
                Assert.True(city.IsBuildingDestroyed(0));
                Assert.False(building.buildingBefore.activeSelf);
                Assert.True(building.buildingAfter.activeSelf);
                Assert.Equal(1, building.buildingAfter.transform.childCount);
                Assert.Equal(0f, city.GetGodzillaWarningTime());
                Assert.True(city.IsTaskAssignable(GodzillaManager.RUBBLE_TASK_ID));

                // The same building again, and one the city doesn't have: nothing more falls.
                MapEventManager.Send(EGodzillaEvent.GODZILLA_DESTROY_BUILDING, RpcTarget.All, 0, GodzillaDestroyedBuildingType.GenericRubble0, true);
                MapEventManager.Send(EGodzillaEvent.GODZILLA_DESTROY_BUILDING, RpcTarget.All, 5, GodzillaDestroyedBuildingType.GenericRubble0, true);
                Assert.Equal(1, building.buildingAfter.transform.childCount);
                Assert.False(city.IsBuildingDestroyed(5));

                // A new game stands the city up again.
                city.OnMapStart();
                Frames.Wait(0.1f);
                Assert.False(city.IsBuildingDestroyed(0));
                Assert.Equal(0, building.buildingAfter.transform.childCount);
                Assert.True(exceptions.Count == 0, string.Join("\n", exceptions));
            }
            finally { Leave(); }
        }

        [Fact]
        public void NexusColonysShuttleLeavesAndLandsOnTheRoomsEventsAndAPlayerWhoLeavesIsHeardByTheGame()
        {
            try
            {
                GameManager game = CreateRoom(EMap.NexusColony);
                ShuttleMapFeature shuttle = NexusColonyManager.Instance.GetShuttle();
                MapEventManager.Send(ENexusColonyEvent.SHUTTLE_MOVE, RpcTarget.All);
                Assert.False(shuttle.IsLanded);
                Assert.True(shuttle.IsCountingDown);
                Frames.Wait(1f);
                Assert.True(shuttle.CurrentDecontaminationTime > 0.5f);
                MapEventManager.Send(ENexusColonyEvent.DECONTAMINATE, RpcTarget.All, 2);
                Assert.True(shuttle.IsLanded);
                Assert.Equal(2, shuttle.LandingStatus);
                Assert.False(shuttle.IsCountingDown);

                // Another player joins the room, then leaves it.
                var other = new LoadBalancingClient { UserId = "nexus-other" };
                other.ConnectToRegionMaster("eu");
                other.OpJoinRoom(new EnterRoomParams { RoomName = PhotonNetwork.CurrentRoom.Name });
                PlayerController visitor = Visitor(other.LocalPlayer);
                var left = new List<PlayableEntity>();
                game.OnPlayerQuit += left.Add;
                other.Disconnect();
                Assert.Equal(new PlayableEntity[] { visitor }, left);
                Object.DestroyImmediate(visitor.gameObject);
                Assert.True(exceptions.Count == 0, string.Join("\n", exceptions));
            }
            finally { Leave(); }
        }

        [Fact]
        public void ADeathToSpaceOnMotherGooseLeavesAFloatingBodyAndAnOrdinaryDeathDoesNot()
        {
            GameObject prefabs = null;
            try
            {
                GameManager game = CreateRoom(EMap.MotherGoose);
                prefabs = Frames.Inactive("prefabs");
                var body = new GameObject("space corpse").AddComponent<global::Handlers.GameHandlers.BodyHandler>();
                body.transform.SetParent(prefabs.transform);
                Set(MotherGooseManager.Instance, "spaceCorpsePrefab", body);
                PlayerController local = PlayerController.LocalPlayerController;
                local.transform.position = new Vector3(4f, 2f, 0f);
                global::Handlers.GameHandlers.BodyHandler[] Bodies() => Object.FindObjectsOfType<global::Handlers.GameHandlers.BodyHandler>().Where(corpse => corpse.name.StartsWith("space corpse") && corpse.gameObject.activeInHierarchy).ToArray();

                local.DeathReason = EDeathReason.Killed;
                game.OnPlayerDeathEvent(true, null, local);
                Assert.Empty(Bodies());
                local.DeathReason = EDeathReason.Special_Space;
                game.OnPlayerDeathEvent(false, null, local);
                Assert.Equal(new Vector3(4f, 2f, 0f), Assert.Single(Bodies()).transform.position);
            }
            finally
            {
                if (prefabs != null) Object.DestroyImmediate(prefabs);
                Leave();
            }
        }

        /// <summary>The other client's player, spawned as the player prefab holds it.</summary>
        static PlayerController Visitor(Player owner) => Tests.Managers.MapScene.SpawnOn(Frames.Inactive("visitor"), owner);
    }
}
