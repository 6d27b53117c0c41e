using UnityEngine;

namespace Handlers.SettingsHandler;

/// <summary>
/// What the setting widgets read and write on their setting object: its kind, and the setting
/// that opposes it.
/// </summary>
public partial class SettingObjectHandler
{
    [HideInInspector]
    public BaseSetting.SettingType type;

    /// <summary>
    /// The setting this one sits under; General when none.
    /// </summary>
    [HideInInspector]
    public BaseSetting.SettingType parentToToggle;

    [HideInInspector]
    public int focus;

    [HideInInspector]
    public int controlMode;

    /// <summary>
    /// A setting that opposes this one, and the value of it that this one is checked against.
    /// </summary>
    public SettingObjectHandler oppositeSettingObject;

    public float oppositeSettingValue;

    public FullScreenTabUIButtonHandler mainTabButton;

    /// <summary>
    /// The option a dropdown widget last chose.
    /// </summary>
    [HideInInspector]
    public int currentOptionIndex;

    /// <summary>
    /// The setting's current value: the same field as value.
    /// </summary>
    public float settingValue
    {
        get => value;
        set => this.value = value;
    }

    /// <summary>
    /// The widget that shows this setting: the override when one is set, else the one on this
    /// object.
    /// </summary>
    public SettingValueHandler settingHandler => settingValueHandler != null ? settingValueHandler : GetComponent<SettingValueHandler>();
}
