/*
 * Opens and closes the claw machine prize list. The panel is built inactive with an info panel, a
 * scroll rect, a claw machine, a GamepadTaskHelper and a hidden grid of four prize buttons, each
 * carrying cursor and button navigation. For the run, the gamepad controls asset is swapped for
 * one whose Menu map has only an R_Stick value action bound to the right stick, and the finally
 * block puts the real asset back.
 */
using System.Linq;
using Objects;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class GachaPrizePanelTests
    {
        [Fact]
        public void ThePrizeListOpensOverTheMachineWithItsTwoRowsLinkedForTheGamepadAndClosesBack()
        {
            // The task input object is destroyed in the finally block with the rest.
            var input = Parts.TaskInput();
            var controls = InputMappings.Instance.playerGamepadControlsAsset;
            InputMappings.Instance.playerGamepadControlsAsset = InputActionAsset.FromJson(@"{""maps"":[{""name"":""Menu"",""actions"":[{""name"":""R_Stick"",""type"":""Value""}],""bindings"":[{""path"":""<Gamepad>/rightStick"",""action"":""R_Stick""}]}]}");
            var go = Frames.Inactive("prize panel");
            var panel = go.AddComponent<GachaPrizePanel>();
            var helper = Parts.Lists(go.AddComponent<GamepadTaskHelper>());
            panel.clawMachineIO = Frames.Inactive("claw machine").AddComponent<MallClawMachine_IO>();
            panel.InfoPanel = Parts.Child(panel, "info");
            panel.InfoPanel.SetActive(false);
            panel.prizeScrollRect = Parts.Child(panel, "scroll").AddComponent<ScrollRect>();
            var grid = Parts.Child(panel, "grid");
            grid.SetActive(false);
            panel.RewardGridContainer = grid.AddComponent<ClawMachineRewardGrid>();
            var prizes = Enumerable.Range(0, 4).Select(i =>
            {
                var prize = Parts.Child(grid.transform, "prize" + i);
                prize.AddComponent<Image>();
                prize.AddComponent<Button>();
                prize.AddComponent<GamepadCursorNavigation>();
                return prize.AddComponent<GamepadButtonNavigation>();
            }).ToArray();
            go.SetActive(true);
            try
            {
                // The machine is chosen before the list is opened.
                panel.SetMachine("golden");
                panel.ShowRewardPanel();
                Assert.True(grid.activeSelf);
                Assert.True(panel.InfoPanel.activeSelf);
                Assert.True(panel.clawMachineIO.infoPanelOpened);
                // While the list is open, every Image under the panel, inactive ones included, has
                // raycastTarget off; closing the list turns it back on.
                Assert.All(go.GetComponentsInChildren<Image>(true), i => Assert.False(i.raycastTarget));
                // The four prizes form two rows of two, so prize 0 links down to 2 and back, and
                // prize 1 links to 3.
                Assert.Contains(prizes[2], prizes[0].buttonsToNavigate);
                Assert.Contains(prizes[0], prizes[2].buttonsToNavigate);
                Assert.Contains(prizes[3], prizes[1].buttonsToNavigate);
                // The helper's navigation list holds exactly the first and last prize's cursor
                // navigation, in that order.
                Assert.Equal(new[] { prizes[0].GetComponent<GamepadCursorNavigation>(), prizes[3].GetComponent<GamepadCursorNavigation>() }, helper.NavigationButtons);

                panel.CloseRewardPanel();
                Assert.False(panel.InfoPanel.activeSelf);
                Assert.False(panel.clawMachineIO.infoPanelOpened);
                Assert.All(go.GetComponentsInChildren<Image>(true), i => Assert.True(i.raycastTarget));
            }
            finally
            {
                InputMappings.Instance.playerGamepadControlsAsset = controls;
                Object.DestroyImmediate(go);
                // The claw machine is not a child of the panel, so it needs its own destroy.
                Object.DestroyImmediate(panel.clawMachineIO.gameObject);
                Object.DestroyImmediate(input.gameObject);
            }
        }
    }
}
