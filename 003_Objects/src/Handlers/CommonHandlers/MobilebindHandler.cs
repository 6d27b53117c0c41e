/*
 * Drives one option button of the mobile joystick settings, chosen by buttonId: 0 toggles the
 * joystick, 1 picks the right or left side, 2 picks continuous or placed mode, and 3 is the
 * no-joystick button. The static joystickActive is shared by all instances, and while it is set,
 * button 3 ignores enabling and clicks. Selected writes true to the side or mode setting and
 * Deselected writes false.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Handlers.CommonHandlers
{
    public class MobilebindHandler : MonoBehaviour
    {
        public static bool joystickActive;
        [SerializeField] private TextMeshProUGUI text;
        [SerializeField] private Image check;
        [SerializeField] private Button button;
        [SerializeField] private int buttonId;
        [SerializeField] private MobilebindHandler[] OtherButtons;
        [SerializeField] private ClientSettings clientSettings;

        void Awake()
        {
            // Only the joystick button shows its check on wake, and only while the joystick is
            // active.
            if (joystickActive && buttonId is 0)
            {
                check.enabled = true;
            }
        }

        void OnEnable()
        {
            // Removing before adding keeps a single Selected listener across repeated enables.
            button.onClick.RemoveListener(Selected);
            button.onClick.AddListener(Selected);

            if (joystickActive && IsJoystickButtonFixed()) return;
            
            if (joystickActive)
            {
                // The Joystick label is written first and then replaced for buttons 1 and 2, e.g.
                // button 1 with the joystick active ends up showing Right or Left.
                text.text = "Joystick";
            }

            if (buttonId is 1)
            {
                text.text = clientSettings.joystickOnRight.Value ? "Right" : "Left";
                return;
            }

            if (buttonId is 2)
            {
                text.text = clientSettings.joystickContinuous.Value ? "Continuous" : "Placed";
            }
        }

        public void Selected()
        {
            if (joystickActive && IsJoystickButtonFixed()) return;
            
            PopupManager.Instance.ProceedMulti(buttonId);

            switch (buttonId)
            {
                // Joystick
                case 0:
                    // Every other button is unchecked and hidden before the toggle, then shown
                    // again only if the joystick is now on; their checks stay cleared either way.
                    foreach (var btn in OtherButtons)
                    {
                        btn.check.enabled = false;
                        btn.gameObject.SetActive(false);
                    }

                    clientSettings.joystickOption.Value = !clientSettings.joystickOption.Value;
                    check.enabled = clientSettings.joystickOption.Value;
                    
                    joystickActive = clientSettings.joystickOption.Value;
                    
                    if (!joystickActive) break;
                    
                    foreach (var btn in OtherButtons)
                        btn.gameObject.SetActive(true);
                    break;
                
                // Left, right
                case 1:
                    clientSettings.joystickOnRight.Value = true;
                    text.text = "Right";
                    break;
                
                // Placed, continuous
                case 2:
                    clientSettings.joystickContinuous.Value = true;
                    text.text = "Continuous";
                    break;
                // No joystick
                case 3:
                    break;
            }
        }

        public void Deselected()
        {
            switch (buttonId)
            {
                // Joystick
                case 0:
                    break;
                
                // Left, right
                case 1:
                    clientSettings.joystickOnRight.Value = false;
                    text.text = "Left";
                    break;
                
                // Placed, continuous
                case 2:
                    clientSettings.joystickContinuous.Value = false;
                    text.text = "Placed";
                    break;
                
                // No joystick
                case 3:
                    break;
            }
        }

        /// <summary>
        /// Both return false while the joystick is inactive; while it is active, IsJoystickButton
        /// is true for ids other than 3 and IsJoystickButtonFixed only for id 3.
        /// </summary>
        public bool IsJoystickButton() => !joystickActive ? joystickActive : buttonId is not 3;
        public bool IsJoystickButtonFixed() => !joystickActive ? joystickActive : buttonId is 3;

        private void DeselectButton()
        {
            DeselectMobileButton.instance.Deselect();
        }
    }
}
