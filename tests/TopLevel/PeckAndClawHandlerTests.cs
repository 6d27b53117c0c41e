/*
 * Checks PeckAndClawHandler against one free machine. OpenCollectionsPanel toggles the collections
 * panel, except that in editing mode it leaves the panel open. GetMachine finds the machine from a
 * name written with a space. PlayMachine makes it the current slot. OpenMachine shows the claw
 * panel, hides the blocker and the interactables, shows the demo ticket and puts the camera in
 * Menu control. CloseMachineWithDelay hides the panel only once the delay has passed and returns
 * the camera to Player control. A GameManager and a CameraHandler are added to the same root
 * before the handler.
 */
using System.Collections.Generic;
using Assets.Scripts.Objects;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class PeckAndClawHandlerTests
    {
        [Fact]
        public void OpeningAMachineHandsTheCameraToItsMenuAndAClosingAfterADelayGivesThePlayerBackControl()
        {
            var root = new GameObject("claw room");
            GameObject Child(string name) { var go = new GameObject(name); go.transform.SetParent(root.transform); return go; }
            root.AddComponent<global::Managers.GameManagers.GameManager>();
            var camera = root.AddComponent<CameraHandler>();
            var handler = root.AddComponent<PeckAndClawHandler>();
            // The claw panel starts inactive, so its mainFrame is set before it is first shown;
            // the later activeSelf checks depend on this.
            var claw = Frames.Inactive("claw machine panel");
            claw.transform.SetParent(root.transform);
            var clawPanel = claw.AddComponent<MallClawMachine_IO>();
            Set(clawPanel, "mainFrame", Child("frame").AddComponent<RectTransform>());
            Set(handler, "clawMachineIO", clawPanel);
            var prizes = Child("prizes").AddComponent<GachaPrizePanel>();
            Set(handler, "prizePanel", prizes);
            var machines = new PeckAndClaw
            {
                machines = new Dictionary<string, GachaMachine> { { "BigClaw", new GachaMachine { PriceFirstPlay = 0 } } },
                collectionsPanel = Child("collections"),
                peckAndClawChute = Child("chute").AddComponent<PeckAndClawChute>(),
                _gachaMachineBlocker = Child("blocker"),
                demoTicket = Child("demo ticket"),
                interactables = new[] { Child("lever") },
            };
            // The demo ticket starts hidden, so the later assert shows that OpenMachine turned it
            // on.
            machines.demoTicket.SetActive(false);
            try
            {
                // RefreshData hands the package, and with it the machine dictionary and scene
                // objects, to the handler; every later call works on this data.
                handler.RefreshData(new MallPackage { peckAndClaw = machines });
                handler.OpenCollectionsPanel();
                Assert.True(machines.collectionsPanel.activeSelf);
                // The first call opened the panel; with editing set, a second call keeps it open
                // instead of toggling it shut.
                machines.editing = true;
                handler.OpenCollectionsPanel();
                Assert.True(machines.collectionsPanel.activeSelf);
                machines.editing = false;
                // With editing cleared again, the same call closes the panel.
                handler.OpenCollectionsPanel();
                Assert.False(machines.collectionsPanel.activeSelf);

                // "Big Claw" with a space still finds the dictionary key "BigClaw", and out gives
                // back that same machine instance.
                Assert.True(handler.GetMachine("Big Claw", out GachaMachine machine));
                handler.PlayMachine("BigClaw");
                Assert.Same(machine, machines.m_CurrentSlot);
                handler.OpenMachine("BigClaw");
                Assert.True(claw.activeSelf);
                Assert.False(machines._gachaMachineBlocker.activeSelf);
                Assert.False(machines.interactables[0].activeSelf);
                Assert.True(machines.demoTicket.activeSelf);
                Assert.Equal(CameraHandler.ControlMode.Menu, camera.CurrentControlMode);

                // Waits of 0.5 s and then 0.6 s fall on either side of the 1 s delay: still open
                // at 0.5 s, closed at 1.1 s.
                handler.CloseMachineWithDelay(1f);
                Frames.Wait(0.5f);
                Assert.True(claw.activeSelf);
                Frames.Wait(0.6f);
                Assert.False(claw.activeSelf);
                Assert.Equal(CameraHandler.ControlMode.Player, camera.CurrentControlMode);
            }
            finally
            {
                Object.DestroyImmediate(root);
            }
        }
    }
}
