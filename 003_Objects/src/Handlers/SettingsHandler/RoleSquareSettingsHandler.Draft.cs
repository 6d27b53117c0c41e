using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.SettingsHandler;

/// <summary>
/// The role's square as the draft's ban list uses it: the parts it is made of, its select action,
/// its extra buttons, and the modes the role is excluded from.
/// </summary>
public partial class RoleSquareSettingsHandler
{
    /// <summary>The parts of the square.</summary>
    [Serializable]
    public class SettingReferences
    {
        /// <summary>The setting the square stands for: the role's name.</summary>
        public string settingType;
        /// <summary>The cover shown while the square can't be used.</summary>
        public GameObject back;
        /// <summary>The role's setting choices, and the button that opens them.</summary>
        public GameObject settingTypes;
        public GameObject settingTypesButton;
        /// <summary>The square's own button.</summary>
        public Button button;
    }

    public SettingReferences settingsRef = new SettingReferences();

    /// <summary>The square's label.</summary>
    public TMP_Text textRef;

    /// <summary>Set once the square was set up.</summary>
    public bool initialized;

    private Action onSelect;

    /// <summary>The modes (by tag) the role is excluded from, or not.</summary>
    private readonly Dictionary<string, bool> excludedModes = new Dictionary<string, bool>();

    /// <summary>The square's button can't be pressed while disabled.</summary>
    public void DisableButton(bool disabled)
    {
        if (settingsRef.button != null)
            settingsRef.button.interactable = !disabled;
    }

    /// <summary>The action pressing the square runs (in place of any earlier one).</summary>
    public void SetSelectDelegate(Action select)
    {
        if (settingsRef.button != null && onSelect == null)
            settingsRef.button.onClick.AddListener(() => onSelect?.Invoke());
        onSelect = select;
    }

    /// <summary>The role a setting names (Random when it names none).</summary>
    public RoleType ConvertSettingToRoleType(string settingType) =>
        Enum.TryParse(settingType, true, out RoleType type) ? type : RoleType.Random;

    /// <summary>Shows or hides the square's extra buttons: its info button, its star and its setting choices.</summary>
    public void SetAdditionalButtonsEnabled(bool enabled)
    {
        if (i != null)
            i.gameObject.SetActive(enabled);
        if (infoButton != null)
            infoButton.SetActive(enabled);
        if (starToggle != null)
            starToggle.gameObject.SetActive(enabled);
        if (settingsRef.settingTypesButton != null)
            settingsRef.settingTypesButton.SetActive(enabled);
    }

    /// <summary>
    /// Records whether the role is excluded from the mode the tag names, and lists the modes it is
    /// excluded from under the excluded roles' parent.
    /// </summary>
    public void CreateList(string tag, bool excluded)
    {
        excludedModes[tag] = excluded;
        if (excludedRolesParent == null || excludedRolePrefab == null)
            return;
        foreach (Transform child in excludedRolesParent)
            Destroy(child.gameObject);
        foreach (var mode in excludedModes)
        {
            if (!mode.Value)
                continue;
            ExcludedRoleUI entry = Instantiate(excludedRolePrefab, excludedRolesParent);
            entry.name = mode.Key;
            entry.GenerateRole(role, ggdRole, icon != null ? icon.sprite : null, null);
        }
    }
}
