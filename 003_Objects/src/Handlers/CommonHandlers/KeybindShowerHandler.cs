/*
 * Displays the current binding of one game control. With a controller in use, Start hands the
 * matching input action to controllerBindShower once, swapping the boost, honk, slap and flap
 * controller actions for their Alternate actions. Otherwise the keyboard key is read from
 * GeneralSettings.Keybinds every frame and drawn as text, with short labels for common special
 * keys.
 */
using Managers.PlayerManagers;
using Managers.SettingsManagers;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Objects;
using static InputManager;

namespace Handlers.CommonHandlers
{
    public class KeybindShowerHandler : MonoBehaviour
    {
        [SerializeField, SearchableEnum] private InputManager.EInputAction_GameControls gameControlsKeybind;
        [SerializeField] private TextMeshProUGUI text;
        [SerializeField] private ControllerBindShower controllerBindShower;
        private Image keybindImage;

        void Start()
        {
            keybindImage = GetComponent<Image>();
            
            if (GeneralSettings.Controller.joystick.Value)
            {
                // The action is looked up by the enum member's name, so a controller member only
                // resolves when an action of that name exists.
                var action = InputManager.InputActions.FindAction(gameControlsKeybind.ToString());

                switch (gameControlsKeybind)
                {
                    case EInputAction_GameControls.ControllerBoost:
                        action = InputManager.InputActions.FindAction("ControllerBoostAlternate");
                        break;
                    case EInputAction_GameControls.ControllerHonk:
                        action = InputManager.InputActions.FindAction("ControllerHonkAlternate");
                        break;
                    case EInputAction_GameControls.ControllerSlap:
                        action = InputManager.InputActions.FindAction("ControllerSlapAlternate");
                        break;
                    case EInputAction_GameControls.ControllerFlap:
                        action = InputManager.InputActions.FindAction("ControllerFlapAlternate");
                        break;
                }

                // Returning here skips the keyboard text, and Update also returns early in this
                // mode, so this script never sets the text.
                controllerBindShower.ActionReference = InputActionReference.Create(action);
                return;
            }

            UpdateKeybindObject();
        }

        void OnDisable()
        {
            if (GeneralSettings.Controller.joystick.Value)
            {
                // On disable, the override at binding index 0 of the shown action is removed.
                controllerBindShower.ActionReference.action.RemoveBindingOverride(0);
            }
        }

        /// <summary>
        /// Polled each frame so that a rebind made elsewhere shows up without any event.
        /// </summary>
        void Update()
        {
            if (GeneralSettings.Controller.joystick.Value) return;

            UpdateKeybindObject();
        }

        void UpdateKeybindObject()
        {
            // The enum is cast to Keybind by its numeric value; a missing entry gives
            // KeyCode.None, which ends up as empty text.
            GeneralSettings.Keybinds.TryGetValue((Keybind) gameControlsKeybind, out var code);
            // The enum name is the default label and the branches below override it, e.g.
            // LeftShift shows SHIFT, while other keys such as A keep their own name.
            text.text = code + "";
            keybindImage.enabled = true;
            
            if (code == KeyCode.LeftShift)
                text.text = "SHIFT";
            else if (code == KeyCode.LeftControl)
                text.text = "CTRL";
            else if (code == KeyCode.LeftAlt)
                text.text = "ALT";
            else if (code == KeyCode.LeftWindows)
                text.text = "WIN";
            else if (code == KeyCode.CapsLock)
                text.text = "CAPS";
            else if (code == KeyCode.Backspace)
                text.text = "BSP";
            else if (code == KeyCode.Return)
                text.text = "ENTER";
            else if (code == KeyCode.Tab)
                text.text = "TAB";
            else if (code == KeyCode.LeftCommand)
                text.text = "CMD";
            else if (code == KeyCode.Delete)
                text.text = "DEL";
            else if (code == KeyCode.Escape)
                text.text = "ESC";
            else if (code == KeyCode.LeftArrow)
            {
                // Arrow keys hide the background image and keep the enum name as text, e.g.
                // UpArrow.
                keybindImage.enabled = false;
            }
            else if (code == KeyCode.RightArrow)
            {
                keybindImage.enabled = false;
            }
            else if (code == KeyCode.DownArrow)
            {
                keybindImage.enabled = false;
            }
            else if (code == KeyCode.UpArrow)
            {
                keybindImage.enabled = false;
            }
            else if (code == KeyCode.Menu)
                text.text = "MNU";
            else if (code == KeyCode.Numlock)
                text.text = "NUM";
            else if (code == KeyCode.ScrollLock)
                text.text = "SCRLL";
            else if (code == KeyCode.None)
                text.text = "";
        }
    }
}
