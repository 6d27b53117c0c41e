/*
 * Drives the input manager through simulated devices. A gamepad press switches the current scheme
 * to the gamepad and runs the most recently added back action. A mouse click switches back, and
 * the change event fires once for each switch. Switching action maps enables only that map's
 * actions, which are read by enum. Press, down and up are each seen in the frame where they
 * happen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using static Tests.HostRun;

namespace Tests.MenuPanels
{
    public class InputManagerTests
    {
        [Fact]
        public void AGamepadPressSwitchesToTheGamepadAndGoesBackOnePanelAMouseClickSwitchesBack()
        {
            Host.Program.Start();
            // One frame lets the manager take its player input and start on the menus map before
            // either is read.
            EngineLoop.RunFrame();
            var input = InputManager.Instance;
            Assert.Same(input.playerInput, input.GetPlayerInput());
            Assert.Equal(InputManager.EInputMapping.Menus, input.GetCurrentMapping());
            Assert.Equal("Menus", input.playerInput.currentActionMap.name);
            var changes = new List<bool>();
            // Only real switches are recorded: the check at the end expects exactly one true, then
            // one false.
            input.OnGamepadBeingUsedChanged += changes.Add;
            var pad = InputSystem.AddDevice("Gamepad");
            try
            {
                var closed = new List<string>();
                // Back actions work as a stack: the popup, added last, closes first and the shop
                // second.
                input.AddUiBackAction(new InputManager.GamepadUIBackAction(() => closed.Add("shop"), true, "Shop"));
                input.AddUiBackAction(new InputManager.GamepadUIBackAction(() => closed.Add("popup"), true, "Popup"));
                Press("<Gamepad>/buttonEast");
                Assert.True(input.GetGamepadBeingUsed());
                Assert.True(input.WasAnActionPressed());
                Assert.Equal(InputManager.EInputScheme.Gamepad, input.GetCurrentInputScheme());
                Assert.Equal(new[] { "popup" }, closed);
                Press("<Gamepad>/buttonEast");
                Assert.Equal(new[] { "popup", "shop" }, closed);
                // Nothing left to go back to: a third press closes nothing.
                Press("<Gamepad>/buttonEast");
                Assert.Equal(2, closed.Count);

                Press("<Mouse>/leftButton");
                Assert.False(input.GetGamepadBeingUsed());
                Assert.Equal(new[] { true, false }, changes);
            }
            finally { InputSystem.RemoveDevice(pad); }
        }

        [Fact]
        public void TheMappingsActionsAreReadByEnumAndAMissingOneAnswersNoPress()
        {
            Host.Program.Start();
            var input = InputManager.Instance;
            input.SwitchInputMapping(InputManager.EInputMapping.GameControls);
            Assert.Equal("GameControls", input.GetCurrentActionMap());
            // The key press is queued and only takes effect in the next frame.
            InputQueue.Press("<Keyboard>/rightArrow");
            EngineLoop.RunFrame();
            Assert.True(input.IsKeyPressed(InputManager.EInputAction_GameControls.KB_UI_MoveRight));
            // Down holds only in the frame of the press. Pressed holds while the key stays held.
            Assert.True(input.IsKeyDown(InputManager.EInputAction_GameControls.KB_UI_MoveRight));
            // Asked for the gamepad scheme, the same action answers false, because the press came
            // from the keyboard.
            Assert.False(input.IsKeyPressed(InputManager.EInputAction_GameControls.KB_UI_MoveRight, scheme: InputManager.EInputScheme.Gamepad));
            // The menus' map is off while the game's controls are on.
            Assert.False(input.GetInputAction(InputManager.EInputAction_Menus.MainSettings).enabled);
            // A second frame with the key still held: the down edge is over.
            EngineLoop.RunFrame();
            Assert.False(input.IsKeyDown(InputManager.EInputAction_GameControls.KB_UI_MoveRight));
            InputQueue.Release("<Keyboard>/rightArrow");
            EngineLoop.RunFrame();
            Assert.True(input.IsKeyUp(InputManager.EInputAction_GameControls.KB_UI_MoveRight));
            // An action the asset has no binding for.
            Assert.False(input.IsKeyPressed(InputManager.EInputAction_GameControls.GhostPower6));
            // The None member of the deactivate mapping has no action, and the lookup answers null
            // rather than throwing.
            Assert.Null(input.GetInputAction(InputManager.EInputAction_Deactivate.None));
            input.SwitchInputMapping(InputManager.EInputMapping.Deactivate);
            // Deactivating leaves the player input with no current action map at all.
            Assert.Null(input.playerInput.currentActionMap);
        }
    }
}
