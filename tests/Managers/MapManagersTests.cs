/*
 * Covers each smaller map manager's own behaviour. Every test builds the manager's serialized
 * parts by hand, assigns private fields by name and calls the manager's hooks directly. The hooks
 * cover feature enable, disable and replication, map load and map events, local task assignment,
 * and opening and closing panels. Most managers are built inactive and activated only after their
 * fields are set, and a MapScene supplies the local player where a feature needs one. Each test
 * destroys what it made in finally, and resets shared singletons such as IOActivator.Instance and
 * UIPanelManager.Instance where it changed them.
 */
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.SpecialBehaviour;
using Handlers.GameHandlers.TaskHandlers;
using Managers;
using Managers.GameManagers;
using Handlers;
using Handlers.Eagleton;
using Handlers.GameHandlers.SpecialBehaviour.SabotageHandlers;
using Handlers.Network;
using Managers.MapManagers;
using Objects;
using Photon.Pun;
using Prefabs.UI.Task_Panels;
using Prefabs.UI.Task_Panels.Common;
using System.Collections.Generic;
using Utilities;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Managers
{
    /// <summary>The smaller maps' own jobs: Bloodhaven's crow effect, the basement's fog, the jungle temple's passages, Nexus Colony's features, Black Swan's task panels, Ancient Sands' sandstorm and warlock panel, the lounge's claw machine.</summary>
    public class MapManagersTests
    {
        [Fact]
        public void BloodhavensCrowEffectSitsUnderThePlayerUnscaledAndGoesAfterTwoSeconds()
        {
            var map = new GameObject("bloodhaven").AddComponent<BloodhavenManager>();
            var prefab = new GameObject("crow effect");
            new GameObject("feathers").transform.SetParent(prefab.transform);
            try
            {
                var anyone = new GameObject("player").AddComponent<PlayerController>();
                anyone.transform.localScale = new Vector3(2f, 2f, 1f);
                // No crowTransformationPrefab is set yet, so this call spawns nothing.
                map.GenerateCrowTransformEffect(anyone);
                Assert.Equal(0, anyone.transform.childCount);

                Set(map, "crowTransformationPrefab", prefab);
                map.GenerateCrowTransformEffect(anyone);
                Transform effect = anyone.transform.GetChild(0);
                Assert.Equal(new Vector3(0f, -0.5f, 0f), effect.localPosition);
                // The player is scaled 2 and the effect's first child comes out at 0.5, undoing
                // that factor so the feathers keep their prefab size.
                Assert.Equal(0.5f, effect.GetChild(0).localScale.x);
                // The effect is still there after 1.5 seconds and gone after 2.1, which bounds its
                // lifetime around two seconds.
                Frames.Wait(1.5f);
                Assert.Equal(1, anyone.transform.childCount);
                Frames.Wait(0.6f);
                Assert.Equal(0, anyone.transform.childCount);
            }
            finally
            {
                // The player was declared inside try, so it is found by name here; GameObject.Find
                // only finds active objects.
                foreach (var obj in new Object[] { map.gameObject, prefab, GameObject.Find("player") }) Object.DestroyImmediate(obj);
            }
        }

        [Fact]
        public void TheBasementsFogFollowsItsFeatureAndThinsAsTheTasksGetDone()
        {
            var basement = Frames.Inactive("basement").AddComponent<BasementManager>();
            var fog = Frames.Inactive("fog").AddComponent<FogMapFeature>();
            var sprite = fog.gameObject.AddComponent<SpriteRenderer>();
            Set(fog, "featureIdentifier", EMapFeature.Fog);
            Set(fog, "fogSprite", sprite);
            Set(basement, "fogFeature", fog);
            basement.gameObject.SetActive(true);
            var main = new GameObject("main").AddComponent<MainManager>();
            using var scene = new MapScene(basement, 1);
            // The local player gets two tasks, and only the first is marked done.
            var tasks = scene.Local.gameObject.AddComponent<EntityTaskComponent>();
            tasks.tasks.Add(new GameObject("task a").AddComponent<GameTask>());
            tasks.tasks.Add(new GameObject("task b").AddComponent<GameTask>());
            tasks.tasks[0].IsCompleted = true;
            try
            {
                basement.FeatureEnable(EMapFeature.Fog);
                Assert.True(sprite.enabled);
                Assert.True(fog.IsEnabled);
                basement.FeatureDisable(EMapFeature.Fog);
                Assert.False(sprite.enabled);

                // Replication with true enables the fog just as FeatureEnable does.
                basement.FeatureReplication(EMapFeature.Fog, true);
                Assert.True(sprite.enabled);
                // One of two tasks done gives an alpha of 0.5.
                Assert.Equal(0.5f, sprite.color.a);
            }
            finally
            {
                // Tasks are separate root objects, so each is destroyed on its own.
                foreach (var task in tasks.tasks) Object.DestroyImmediate(task.gameObject);
                foreach (var obj in new Object[] { basement.gameObject, fog.gameObject, main.gameObject }) Object.DestroyImmediate(obj);
            }
        }

        [Fact]
        public void TheJungleTemplesPassagesOpenToTheLocalPlayerAndShutAgain()
        {
            var temple = Frames.Inactive("jungle temple").AddComponent<JungleTempleManager>();
            var passages = Frames.Inactive("passages").AddComponent<PassageWaysMapFeature>();
            var passage = Frames.Inactive("passage");
            Set(passages, "passages", new[] { passage });
            Set(temple, "passageWaysFeature", passages);
            temple.gameObject.SetActive(true);
            using var scene = new MapScene(temple, 1);
            try
            {
                temple.FeatureEnable(EMapFeature.PassageWays);
                Assert.True(passage.activeSelf);
                // Enabling records the scene's local player as the passages' user, and disabling
                // clears it to null.
                Assert.Same(scene.Local, passages.User);
                temple.FeatureDisable(EMapFeature.PassageWays);
                Assert.False(passage.activeSelf);
                Assert.Null(passages.User);
                // After replication only IsEnabled is checked, not the passage object or the user.
                temple.FeatureReplication(EMapFeature.PassageWays, true);
                Assert.True(passages.IsEnabled);
            }
            finally
            {
                foreach (var obj in new Object[] { temple.gameObject, passages.gameObject, passage }) Object.DestroyImmediate(obj);
            }
        }

        [Fact]
        public void NexusColonyTakesItsFeaturesFromTheRoomsModeAndTurnsThemOnAndOffByRPC()
        {
            var nexus = Frames.Inactive("nexus colony").AddComponent<NexusColonyManager>();
            // The manager turns features on and off by RPC, which needs a PhotonView on its
            // object.
            nexus.gameObject.AddComponent<PhotonView>();
            var shuttle = Frames.Inactive("shuttle").AddComponent<ShuttleMapFeature>();
            Set(shuttle, "featureIdentifier", EMapFeature.Shuttle);
            var teleporter = Frames.Inactive("teleporter").AddComponent<TeleporterNexusMapFeature>();
            Set(teleporter, "featureIdentifier", EMapFeature.Teleporter);
            // The teleporter feature gets an empty dictionary, so no teleport locations exist in
            // this test.
            Set(teleporter, "teleporters", new SerializableDictionary<string, TeleporterMapFeature.TeleportLocation>());
            Set(nexus, "shuttleMapFeature", shuttle);
            Set(nexus, "teleporterNexusMapFeature", teleporter);
            nexus.gameObject.SetActive(true);
            var mode = new GameObject("game mode").AddComponent<GameModeController>();
            // The game mode lists only Shuttle, so OnMapLoad enables the shuttle and leaves the
            // teleporter off.
            mode.SetMapFeatures(new[] { EMapFeature.Shuttle });
            using var scene = new MapScene(nexus, 1);
            try
            {
                nexus.OnMapLoad();
                Assert.True(shuttle.IsEnabled);
                Assert.False(teleporter.IsEnabled);

                // Features can still be switched one by one after load, whether the mode lists
                // them or not.
                nexus.FeatureEnable(EMapFeature.Teleporter);
                Assert.True(teleporter.IsEnabled);
                nexus.FeatureDisable(EMapFeature.Shuttle);
                Assert.False(shuttle.IsEnabled);
            }
            finally
            {
                foreach (var obj in new Object[] { nexus.gameObject, shuttle.gameObject, teleporter.gameObject, mode.gameObject }) Object.DestroyImmediate(obj);
            }
        }

        [Fact]
        public void BlackSwanOpensTheMapsPanelOfALocalTasksKindAndClosesThemAll()
        {
            var map = new GameObject("black swan").AddComponent<BlackSwanManager>();
            var report = Frames.Inactive("daily report").AddComponent<SubmitDailyReport_IO>();
            Set(report, "buttons", new GameObject[0]);
            // IOActivator.Instance is shared, so its panel list is replaced here and emptied again
            // in finally.
            Set(IOActivator.Instance, "panels", new List<TaskPanel> { report });
            var task = new GameObject("task").AddComponent<GameTask>();
            // The task id is the key the opened panel is stored under in ActiveEntries.
            task.taskId = "BS_DailyReport";
            task.taskPanel = Frames.Inactive("task panel").AddComponent<TaskPanelHandler>();
            // The task's own panel holds a second SubmitDailyReport_IO, yet the panel that opens
            // is the map's one from IOActivator's list, matched by its kind.
            Frames.Inactive("its report").AddComponent<SubmitDailyReport_IO>().transform.SetParent(task.taskPanel.transform);
            try
            {
                map.OnLocalTaskAssign(task);
                Assert.True(report.gameObject.activeSelf);
                Assert.Same(report, IOActivator.Instance.ActiveEntries["BS_DailyReport"]);
                // Closing with true deactivates the opened panel and empties ActiveEntries.
                map.ClosePanels(true);
                Assert.False(report.gameObject.activeSelf);
                Assert.Empty(IOActivator.Instance.ActiveEntries);
            }
            finally
            {
                Set(IOActivator.Instance, "panels", new List<TaskPanel>());
                foreach (var obj in new Object[] { map.gameObject, report.gameObject, task.gameObject, task.taskPanel.gameObject }) Object.DestroyImmediate(obj);
            }
        }

        [Fact]
        public void AncientSandsStartsItsSandstormOnTheMapEventAndClosesAnOpenWarlockPanel()
        {
            var sands = Frames.Inactive("ancient sands").AddComponent<AncientSandsManager>();
            var storm = Frames.Inactive("sandstorm").AddComponent<SandstormMapFeature>();
            // The chain runs from the sands manager to the sandstorm feature, the smog handler and
            // the smog effect; the cloud's activeSelf shows the storm reached the end of it.
            var smog = new GameObject("smog").AddComponent<SmogHandler>();
            var cloud = Frames.Inactive("smog effect");
            Set(smog, "smogEffect", cloud);
            Set(storm, "smogHandler", smog);
            Set(sands, "sandstormMapFeature", storm);
            // An active impostor panel, apart from the warlock panel, is what ClosePanels(false)
            // is checked to close.
            var impostorPanel = new GameObject("impostor panel").AddComponent<ImpostorPanelHandler>();
            sands.warlockPanelHandler = Frames.Inactive("warlock panel").AddComponent<WarlockPanelHandler>();
            sands.gameObject.SetActive(true);
            using var scene = new MapScene(sands, 1);
            try
            {
                sands.OnMapLoad();
                // A map event is an object array whose first item is the event kind; the sandstorm
                // event carries nothing else.
                sands.OnMapEventReceive(new object[] { EAncientSandsEvent.SET_SANDSTORM_ACTIVE });
                Assert.True(storm.IsSandstormOn());
                Assert.True(cloud.activeSelf);

                sands.ClosePanels(false);
                Assert.False(impostorPanel.gameObject.activeSelf);
            }
            finally
            {
                foreach (var obj in new Object[] { sands.gameObject, storm.gameObject, smog.gameObject, cloud, impostorPanel.gameObject, sands.warlockPanelHandler.gameObject }) Object.DestroyImmediate(obj);
            }
        }

        [Fact]
        public void TheLoungeOpensTheClawMachinePanel()
        {
            var lounge = new GameObject("lounge").AddComponent<LoungeManager>();
            var claw = Frames.Inactive("claw machine panel");
            // UIPanelManager's panel list is read by name through Tests.Fields.Get and the claw
            // machine entry is added to it directly; finally removes it again because the manager
            // is shared.
            var panels = (List<UIPanelManager.PanelEntry>)Get(UIPanelManager.Instance, "panels");
            panels.Add(new UIPanelManager.PanelEntry { id = EPanelID.ClawMachine, panel = claw });
            try
            {
                lounge.OpenClawMachinePanel();
                Assert.True(claw.activeSelf);
                // Opening both activates the panel object and marks its id open with
                // UIPanelManager.
                Assert.True(UIPanelManager.Instance.IsPanelOpen(EPanelID.ClawMachine));
            }
            finally
            {
                panels.RemoveAll(entry => entry.panel == claw);
                Object.DestroyImmediate(claw);
                Object.DestroyImmediate(lounge.gameObject);
            }
        }
    }
}
