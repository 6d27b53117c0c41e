/*
 * Assembles a ClawMachinePanelHandler from hand-built parts: a tile prefab, three
 * ModularUIButtonHandler buttons, sprites for the default machine and a confirm panel. ClawScene
 * registers a paid and a free machine in Globals and the shared user data, opens the panel and
 * waits for it, and Dispose clears those globals, replaces the user data and destroys the objects,
 * so each test starts clean. The tests check the tiles and selection made on first open, and that
 * an unpaid or refused pull leaves the machine idle with an alert.
 */
using System.Collections.Generic;
using Assets.Scripts.Objects;
using Objects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utilities;
using Xunit;
using static Tests.Fields;
using Object = UnityEngine.Object;

namespace Tests.TopLevel
{
    public class ClawMachinePanelHandlerTests
    {
        /// <summary>A machine tile as its prefab holds it (kept under a shut holder, so only its copies run).</summary>
        static ClawMachineSelectorHandler TilePrefab()
        {
            var tileObject = new GameObject("tile");
            // The tile sits under an inactive holder, so only the copies the panel makes run their
            // code.
            tileObject.transform.SetParent(Frames.Inactive("prefabs").transform);
            var tile = Parts.Fill(tileObject.AddComponent<ClawMachineSelectorHandler>());
            tile.selectedToggle = Parts.Child(tile, "toggle").AddComponent<Toggle>();
            var tiers = new SerializableDictionary<EUnlockableTier, GameObject>();
            // One child per unlockable tier, keyed by the tier and named after it.
            foreach (EUnlockableTier tier in System.Enum.GetValues(typeof(EUnlockableTier)))
                tiers[tier] = Parts.Child(tile, tier.ToString());
            Set(tile, "tierObjs", tiers);
            return tile;
        }

        static ModularUIButtonHandler Button(Component parent, string name)
        {
            GameObject go = Parts.Child(parent, name);
            // Buttons start inactive, so the panel decides which ones to show.
            go.SetActive(false);
            var button = Parts.Fill(go.AddComponent<ModularUIButtonHandler>());
            // Five empty colour slots and empty selected, non-selected and inactive object groups.
            button.colorLibrary = new Color[5];
            foreach (string group in new[] { "selectedObjs", "nonSelectedObjs", "inactiveObjs" }) Set(button, group, new GameObject[0]);
            button.premiumCurrencyIcon = Parts.Child(button, "premium");
            button.regularCurrencyIcon = Parts.Child(button, "regular");
            button.costVal = Parts.Child(button, "cost").AddComponent<CostLabel>();
            button.buttonTextLabel.textMesh = Parts.Child(button, "label").AddComponent<TextMeshProUGUI>();
            return button;
        }

        /// <summary>The claw machine panel as the customize screen holds it, shut until opened.</summary>
        static ClawMachinePanelHandler Panel(ClawMachineSelectorHandler tilePrefab)
        {
            var panel = Frames.Inactive("claw").AddComponent<ClawMachinePanelHandler>();
            Parts.Fill(panel);
            // Only MACHINE_DEFAULT has sprites, one meter-fill picture and a machine location of
            // (100, 0).
            var sprites = new SerializableDictionary<string, ClawMachinePanelHandler.ClawMachineSprites>
            {
                ["MACHINE_DEFAULT"] = new ClawMachinePanelHandler.ClawMachineSprites { meterFillSprites = new[] { Parts.Picture() }, machineLocation = new Vector2(100, 0) }
            };
            Set(panel, "clawMachineSprites", sprites);
            Set(panel, "machineSelectorPrefab", tilePrefab);
            Set(panel, "completedPullObjs", new Image[0]);
            var meterLeft = (Image)Get(panel, "machineBackgroundMeterLeft");
            // The left meter image gets an Outline and a ColorUITransition on its object, and the
            // meter object gets a RectTransform and an Image.
            meterLeft.gameObject.AddComponent<Outline>().gameObject.AddComponent<ColorUITransition>();
            ((GameObject)Get(panel, "machineBackgroundMeterObj")).AddComponent<RectTransform>().gameObject.AddComponent<Image>();
            Set(panel, "freePlayButton", Button(panel, "free"));
            Set(panel, "playButton", Button(panel, "play"));
            Set(panel, "unlockButton", Button(panel, "unlock"));
            var confirm = Parts.Child(panel, "confirm");
            confirm.SetActive(false);
            Set(panel, "confirmPanel", confirm.AddComponent<ConfirmPanelHandler>());
            return panel;
        }

        /// <summary>
        /// Each machine costs 30, has one unclaimed pull and userPulls of "1" out of a total count
        /// of 4; the name defaults to the key.
        /// </summary>
        static GachaMachine Machine(string key, int location, string name = null) => new GachaMachine
        {
            machineId = key,
            machineName = name ?? key,
            machineLocation = location,
            price = 30,
            machineStats = new GachaMachineStats { unclaimedPulls = new List<bool> { false }, userPulls = "1" },
            totalCount = 4
        };

        /// <summary>The panel with a paid and a free machine the player holds, opened on the loop.</summary>
        sealed class ClawScene : System.IDisposable
        {
            public readonly ClawMachinePanelHandler Panel;
            /// <summary>
            /// The shared user data object; Dispose replaces it with a new one.
            /// </summary>
            public readonly UserGameData Data = DataHelper.UserData.userData;
            public readonly Faults Errors = new Faults();
            readonly ClawMachineSelectorHandler tilePrefab = TilePrefab();
            /// <summary>
            /// Tagged MainCamera so Unity's Camera.main finds it while the scene is open.
            /// </summary>
            readonly Camera camera = new GameObject("camera").AddComponent<Camera>();

            public ClawScene()
            {
                Panel = ClawMachinePanelHandlerTests.Panel(tilePrefab);
                camera.tag = "MainCamera";
                // Machine locations 1 and 2 tell the paid and free machines apart.
                Globals.Instance.clawMachines["MACHINE_PAID"] = Machine("MACHINE_PAID", 1);
                Globals.Instance.clawMachines["MACHINE_FREE"] = Machine("MACHINE_FREE", 2);
                Data.freeGachaMachineData["MACHINE_FREE"] = new FreeGachaMachine { machineKey = "MACHINE_FREE" };
                Data.gachaMachineData["MACHINE_FREE"] = new GachaMachineStats();
                Data.gachaMachineData["MACHINE_PAID"] = new GachaMachineStats();
                // The free machine holds three free pulls, and the order list puts it before the
                // paid one.
                Data.availableFreePulls["MACHINE_FREE"] = new FreePulls { Amount = 3 };
                Data.gachaUnlockablesOrder.values.Add(new UnlockableInfo { key = "MACHINE_FREE" });
                Data.gachaUnlockablesOrder.values.Add(new UnlockableInfo { key = "MACHINE_PAID" });
                // The panel is opened and given 0.2 s to build its tiles before any test reads
                // them.
                Panel.OpenPanel();
                Frames.Wait(0.2f);
            }

            public void Dispose()
            {
                Errors.Dispose();
                Globals.Instance.clawMachines.Clear();
                Globals.Instance.allUnlockables.Clear();
                DataHelper.UserData.userData = new UserGameData();
                TooltipHandler.Instance.ClearAlerts();
                // The tile prefab is destroyed through its inactive holder.
                foreach (var o in new Object[] { Panel.gameObject, tilePrefab.transform.parent.gameObject, camera.gameObject }) Object.DestroyImmediate(o);
            }
        }

        [Fact]
        public void OnFirstOpenThePanelMakesATilePerMachineAndSelectsTheFreeOne()
        {
            using var scene = new ClawScene();
            var tiles = scene.Panel.GetComponentsInChildren<ClawMachineSelectorHandler>();
            Assert.Equal(2, tiles.Length);
            // The first tile follows the paid machine: total count 4 minus userPulls 1 gives 03,
            // and after userPulls becomes "2" it reads 02.
            Assert.Equal("03 Item(s) Found!", ((TMP_Text)Get(tiles[0], "notificationText")).text);
            Globals.Instance.clawMachines["MACHINE_PAID"].machineStats.userPulls = "2";
            Frames.Wait(0.1f);
            Assert.Equal("02 Item(s) Found!", ((TMP_Text)Get(tiles[0], "notificationText")).text);
            Assert.Equal("MACHINE_FREE", scene.Panel.SelectedMachine);
            Assert.Equal("MACHINE_FREE", scene.Data.selectedGachaMachine);
            var free = (ModularUIButtonHandler)Get(scene.Panel, "freePlayButton");
            Assert.True(free.gameObject.activeSelf);
            // The free play button is shown and carries the free machine's FreePulls object
            // itself, while the paid play button stays hidden.
            Assert.Same(scene.Data.availableFreePulls["MACHINE_FREE"], free.actionPanelScriptableObj.data);
            Assert.False(((ModularUIButtonHandler)Get(scene.Panel, "playButton")).gameObject.activeSelf);
            Assert.True(scene.Errors.Count == 0, string.Join("\n", scene.Errors));
        }

        [Fact]
        public void APullThePlayerCannotPayOrTheBackendRefusesLeavesTheMachineIdleWithAnAlert()
        {
            using var scene = new ClawScene();
            // Registering the free machine as an unlockable with no cash makes the pull an unlock
            // the player cannot pay for, so an alert points at the unlock button.
            Globals.Instance.allUnlockables["MACHINE_FREE"] = new UnlockableInfo { key = "MACHINE_FREE" };
            scene.Panel.PullOrUnlockClawMachine();
            Assert.Contains(TooltipHandler.Instance.alerts, a => a.target == ((ModularUIButtonHandler)Get(scene.Panel, "unlockButton")).gameObject);
            Assert.False(scene.Panel.IsFetchingOrPullingFromMachine());

            // With cash equal to the price of 30, the pull is attempted; the test expects an alert
            // containing machineError, nothing still fetching, and the machine back to Idle.
            scene.Data.cash = 30;
            scene.Panel.PullOrUnlockClawMachine();
            Frames.Wait(0.5f);
            Assert.Contains(TooltipHandler.Instance.alerts, a => a.message.Contains("machineError"));
            Assert.False(scene.Panel.IsFetchingOrPullingFromMachine());
            Assert.Equal(ClawMachinePanelHandler.ClawMachineState.Idle, scene.Panel.currentState);
            Assert.True(scene.Errors.Count == 0, string.Join("\n", scene.Errors));
        }
    }
}
