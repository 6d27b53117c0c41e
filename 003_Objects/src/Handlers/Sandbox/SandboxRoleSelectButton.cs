/*
 * Drives one role tile in the sandbox role picker. Initialize stores the role and calls Managers.
 * It then points the button's click at the settings handler, passing this tile, and finally
 * applies the given display state. SetSelected shows or hides the outline on its own, apart from
 * that state.
 */
using Handlers.Sandbox;
using Objects.PlayerRoles;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Handlers.Sandbox
{
    public partial class SandboxRoleSelectButton : MonoBehaviour
    {
        /// <summary>
        /// These are the four display states a tile can be given through Initialize, which stores
        /// the chosen one as its last step.
        /// </summary>
        public enum ESandboxRoleSelectButtonState
        {
            Normal,
            PickedEnabled,
            PickedDisabled,
            Excluded,
        }

        [SerializeField] private Button button;
        public Button Button => button;
        [SerializeField] private TMP_Text roleText;
        [SerializeField] private Image roleIcon;
        [SerializeField] private Image roleFrame;
        [SerializeField] private Image selectedOutline;
        [SerializeField] private Image highlight;
        public Image Highlight => highlight;
        [SerializeField] private CanvasGroup canvasGroup;
        [SerializeField] [Space(10)] private GameObject checkmark;
        [SerializeField] private GameObject x;

        public GGDRole Role { get; private set; }
        public ESandboxRoleSelectButtonState RoleButtonState { get; private set; }
        /// <summary>The button shows the role, in the state, and picks it on the settings panel when pressed.</summary>
        public void Initialize(SandboxSettingHandler settingHandler, RoleType role, ESandboxRoleSelectButtonState buttonState)
        {
            roleType = role;
            Managers();
            // With no button or no handler, the tile still records its role and state, but
            // clicking it does nothing.
            if (button != null && settingHandler != null)
            {
                // Listeners are cleared first, so calling Initialize again on the same tile leaves
                // one click handler rather than adding one per call.
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(() => settingHandler.RoleSelect_SelectRolePressed(this));
            }
            // The state is applied last, after the role is stored and Managers has run.
            RoleSelectButtonState = buttonState;
        }

        /// <summary>The selected button shows its outline.</summary>
        public void SetSelected(bool selected)
        {
            // With no outline assigned, SetSelected does nothing.
            if (selectedOutline != null)
                selectedOutline.enabled = selected;
        }
    }
}
