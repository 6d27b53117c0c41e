using System.Collections.Generic;
using Objects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.SettingsHandler;

/// <summary>
/// A role's (or a preset's) advanced settings: the options of each of its choices, the range its
/// role points may take, and the role's settings.
/// </summary>
public class AdvancedRoleOrPresetSettingObjetHandler : SettingObjectHandler
{
    /// <summary>The "none" choice and its text ("%1%" stands for what is none).</summary>
    [System.Serializable]
    public class NoneOption
    {
        public string strTranslation = "%1%";
    }

    public NoneOption toggleNone = new NoneOption();

    private readonly Dictionary<int, (string name, List<string> options)> choices = new Dictionary<int, (string, List<string>)>();
    private RoleSetting roleSetting = new RoleSetting();
    public int minRange;
    public int maxRange;

    /// <summary>The choice at the index is named and offers these options.</summary>
    public void ReplaceOption(int index, string name, List<string> options) => choices[index] = (name, options);

    public List<string> GetOptions(int index) => choices.TryGetValue(index, out var choice) ? choice.options : new List<string>();

    public void SetRangeBoundaries(int min, int max)
    {
        minRange = min;
        maxRange = max;
    }

    public void SetValue(RoleSetting setting)
    {
        roleSetting = setting.Copy();
        value = Mathf.Clamp(setting.NumOfRolePointsNeeded, minRange, Mathf.Max(minRange, maxRange));
    }

    public T GetValue<T>(string name)
    {
        float setting = name switch
        {
            "minPlayers" => roleSetting.MinPlayersCap,
            "maxPlayers" => roleSetting.MaxPlayersCap,
            "minRP" => roleSetting.MinRP,
            "numOfRolePointsNeeded" => roleSetting.NumOfRolePointsNeeded,
            _ => value
        };
        return (T)System.Convert.ChangeType(setting, typeof(T));
    }
}

/// <summary>A setting shown as a toggle: on is 1, off is 0.</summary>
public class ToggleSettingObjectHandler : SettingObjectHandler
{
}

/// <summary>A setting shown as a scrolled list.</summary>
public class ScrollSettingObjectHandler : SettingObjectHandler
{
    public ScrollRect scrollRect;
}

/// <summary>A setting whose value is typed or picked in turn from a series.</summary>
public class SeriativeSettingObjectHandler : SettingObjectHandler
{
    public TMP_InputField input;
}

/// <summary>A setting typed as a number.</summary>
public class InputSettingObjectHandler : SeriativeSettingObjectHandler
{
}

/// <summary>A setting typed as raw text.</summary>
public class RawInputSettingObjectHandler : SeriativeSettingObjectHandler
{
}

/// <summary>A setting picked among named styles (its named values).</summary>
public class ToggleStylesSettingObject : SeriativeSettingObjectHandler
{
    public List<SettingConstant> styles = new List<SettingConstant>();

    /// <summary>The style with the name; "Off" when there is none of that name.</summary>
    public SettingConstant GetValue(string styleName) =>
        styles.Find(style => style.strName == styleName) ?? new SettingConstant { strName = CONSTANT_OFF_NAME, value = CONSTANT_OFF_VALUE };
}
