using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Handlers.SettingsHandler;

/// <summary>A named value a setting can take (its "On", its "Off"...).</summary>
[Serializable]
public class SettingConstant
{
    public string strName;
    public float value;
}

/// <summary>
/// The setting as the room's settings panel drives it: its id and role, whether it is on, its
/// place on the panel's grid, the named values it holds and recommends, the last value sent, and
/// its label, opacity and interactivity.
/// </summary>
public partial class SettingObjectHandler
{
    public const string CONSTANT_OFF_NAME = "Off";
    public const string CONSTANT_ON_NAME = "On";
    /// <summary>The value a setting that is off sends.</summary>
    public const float CONSTANT_OFF_VALUE = -1f;

    /// <summary>The roles whose settings, turned off, refresh the recommendations: every role, by name.</summary>
    public static readonly string[] TURN_OFF_RECOMMENDED_REFRESH = Enum.GetNames(typeof(RoleType));

    /// <summary>The settings that leave automatic kicking possible when changed.</summary>
    public static readonly List<string> WhiteListedSettings = new List<string> { "ProximityChat", "RoleReveal", "DisableSpectators", "OpeningStatements", "DraftTimer" };

    /// <summary>The grid cells settings are being laid in.</summary>
    public static int currentGridId;
    public static int nextGridId;

    /// <summary>An automatic killer role is on; the automatic witch is on.</summary>
    public static bool onOrAuto;
    public static bool witchOn;

    public RoleType RoleType;
    public int gridId;
    public int gamepadIndex;
    public float lastValidSetting;
    public bool lockToRecommended;
    /// <summary>The setting was changed and the change not yet sent.</summary>
    public bool changePending;
    public SettingConstant currentConstant;
    public SettingConstant recommendedConstant;
    public UnityEvent onChangeSetting = new UnityEvent();
    public Toggle toggle;
    [SerializeField] private TMP_Text label;
    [SerializeField] private CanvasGroup settingCanvasGroup;

    public event Action<SettingObjectHandler> OnPopupOpened;
    public event Action<SettingObjectHandler> OnPopupClosed;

    public string Id => id;
    public string currentConstantName => currentConstant?.strName;
    public string recommendedConstantName => recommendedConstant?.strName;

    public bool IsActive() => settingEnabled;

    public void SetActive(bool active) => settingEnabled = active;

    public float GetValue() => value;

    /// <summary>The value as a number, or as the name of the value it holds.</summary>
    public T GetValue<T>() => typeof(T) == typeof(string)
        ? (T)(object)(currentConstant != null ? currentConstant.strName : value.ToString())
        : (T)Convert.ChangeType(value, typeof(T));

    public void OpenPopup() => OnPopupOpened?.Invoke(this);

    public void ClosePopup() => OnPopupClosed?.Invoke(this);

    /// <summary>An excluded setting is not shown.</summary>
    public void SetExcluded(bool excluded) => gameObject.SetActive(!excluded);

    public void SetInteractable(bool interactable)
    {
        if (toggle != null)
            toggle.interactable = interactable;
        if (settingCanvasGroup != null)
            settingCanvasGroup.interactable = interactable;
    }

    public void SetLabel(string text)
    {
        if (label != null)
            label.text = text;
    }

    public void SetOpacity(float alpha)
    {
        if (settingCanvasGroup != null)
            settingCanvasGroup.alpha = alpha;
    }

    /// <summary>After a refresh a setting locked to its recommendation takes it; the change is then settled.</summary>
    public void SetState(RefreshSettingsReason reason)
    {
        if (lockToRecommended && recommendedConstant != null)
        {
            currentConstant = recommendedConstant;
            value = recommendedConstant.value;
        }
        changePending = false;
    }

    /// <summary>The setting shows its recommended value.</summary>
    public void SwitchToRecommendedSettingsUI()
    {
        if (recommendedConstant == null)
            return;
        currentConstant = recommendedConstant;
        value = recommendedConstant.value;
    }

    /// <summary>The game turns the setting off.</summary>
    public void TurnOffByCode()
    {
        value = CONSTANT_OFF_VALUE;
        lastValidSetting = CONSTANT_OFF_VALUE;
        settingEnabled = false;
        onChangeSetting.Invoke();
    }

    /// <summary>Whether the setting counts in the mode: not excluded, and among the mode's settings when it lists them.</summary>
    public bool IsRelevant(GameModeDefinition mode, List<string> excludedSettings) =>
        (excludedSettings == null || !excludedSettings.Contains(Id))
        && (mode == null || mode.RecommendedGameSettings.Count == 0 || mode.RecommendedGameSettings.Contains(Id));
}
