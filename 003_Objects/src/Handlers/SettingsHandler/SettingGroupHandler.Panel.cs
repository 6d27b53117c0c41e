using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Handlers.SettingsHandler;

/// <summary>The group's settings and their navigation.</summary>
public partial class SettingGroupHandler
{
    public List<SettingObjectHandler> settings = new List<SettingObjectHandler>();

    /// <summary>Each shown setting of the group gets a place on the navigation grid.</summary>
    public void SetupNavigation()
    {
        foreach (var setting in settings.Where(s => s != null && s.gameObject.activeSelf))
        {
            var element = setting.GetComponent<GamepadNavigationGridElement>() ?? setting.gameObject.AddComponent<GamepadNavigationGridElement>();
            element.Auto();
        }
    }
}
