using UnityEngine;

namespace Handlers.Sandbox
{
    /// <summary>Whether a role can be picked in the role select.</summary>
    public enum ObtainableStatus
    {
        Selectable,
        Unselectable
    }

    /// <summary>Whether a role of the role select is locked (left out).</summary>
    public enum LockStatus
    {
        Unlocked,
        Locked
    }

    /// <summary>
    /// The role button as the sandbox's settings panel makes it: its role, its state and lock, the
    /// role's look from the managers and its click handler.
    /// </summary>
    public partial class SandboxRoleSelectButton
    {
        public RoleType roleType;

        /// <summary>The mark shown while the role is locked (left out).</summary>
        public GameObject lockMainObject => x;

        /// <summary>The button's state; setting it shows it.</summary>
        public ESandboxRoleSelectButtonState RoleSelectButtonState
        {
            get => RoleButtonState;
            set
            {
                RoleButtonState = value;
                ShowState();
            }
        }

        public ObtainableStatus ObtainableStatus =>
            RoleButtonState == ESandboxRoleSelectButtonState.Excluded ? ObtainableStatus.Unselectable : ObtainableStatus.Selectable;

        public LockStatus LockStatus => x != null && x.activeSelf ? LockStatus.Locked : LockStatus.Unlocked;

        /// <summary>Whether the role can be picked now: selectable, unlocked and its button usable.</summary>
        public bool SelectableLock => ObtainableStatus == ObtainableStatus.Selectable && LockStatus == LockStatus.Unlocked && button != null && button.interactable;

        /// <summary>Shows the role as the managers have it: its name, icon and frame.</summary>
        public void Managers()
        {
            EntityRoleHandlers roles = EntityRoleHandlers.Instance;
            if (roleText != null)
                roleText.text = roles.GetRoleName(roleType);
            if (roleIcon != null)
                roleIcon.sprite = roles.GetRoleIcon(roleType);
            if (roleFrame != null)
                roleFrame.sprite = roles.GetRoleFrame(roleType);
        }

        /// <summary>Hooks the click handler: a click picks the role in the settings panel the button is in.</summary>
        public void Handlers()
        {
            SandboxSettingHandler settingHandler = GetComponentInParent<SandboxSettingHandler>();
            if (button == null || settingHandler == null)
                return;
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() => settingHandler.RoleSelect_SelectRolePressed(this));
        }

        private void ShowState()
        {
            bool picked = RoleButtonState == ESandboxRoleSelectButtonState.PickedEnabled || RoleButtonState == ESandboxRoleSelectButtonState.PickedDisabled;
            if (selectedOutline != null)
                selectedOutline.enabled = picked;
            if (checkmark != null)
                checkmark.SetActive(RoleButtonState == ESandboxRoleSelectButtonState.PickedEnabled);
            // A role with no class here is shown locked, as an unavailable one: it can't be given.
            if (x != null)
                x.SetActive(RoleButtonState == ESandboxRoleSelectButtonState.Excluded || roleType.GetRoleClass() == null);
            if (canvasGroup != null)
                canvasGroup.alpha = RoleButtonState == ESandboxRoleSelectButtonState.Normal || RoleButtonState == ESandboxRoleSelectButtonState.PickedEnabled ? 1f : 0.5f;
        }
    }
}
