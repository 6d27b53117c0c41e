using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The menu's rows of UI (which the gamepad moves between, from a calling row) and the site's option settings.
/// </summary>
public class ModularUIManager : Singleton<ModularUIManager>
{
    /// <summary>A setting of the site's options: its values and the one chosen.</summary>
    [Serializable]
    public class SettingsState
    {
        public Setting[] settings = Array.Empty<Setting>();
        public int index;
        public Setting currentSetting => settings.Length > 0 ? settings[Mathf.Clamp(index, 0, settings.Length - 1)] : null;
    }

    /// <summary>The site's option settings (slot 1 is the tutorial's sort).</summary>
    [Serializable]
    public class SiteOptions
    {
        public List<SettingsState> settingsStates = new()
        {
            new SettingsState(),
            new SettingsState { settings = new[] { new Setting { name = "Faction" }, new Setting { name = "NameA" }, new Setting { name = "NameZ" }, new Setting { name = "Difficulty" } } }
        };
    }

    public SiteOptions siteOptions = new();

    /// <summary>The menu's rows, by number.</summary>
    public GameObject[] uiRows = Array.Empty<GameObject>();

    /// <summary>The row navigation starts from when a row is entered from the first one.</summary>
    public int IndexByFirstRow;

    private int callingRow;

    /// <summary>The tutorial's sort setting chosen.</summary>
    public Setting CurrentSortSetting => siteOptions.settingsStates.Count > 1 ? siteOptions.settingsStates[1].currentSetting : null;

    /// <summary>The row the gamepad came from into the current one.</summary>
    public int GetCurrentCallingRow() => callingRow;

    /// <summary>Makes the row the calling row.</summary>
    public void MoveCallingRow(int row) => callingRow = Mathf.Clamp(row, 0, Mathf.Max(0, uiRows.Length - 1));
}
