using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>One settings asset: which settings it is, and its options.</summary>
public class SettingsSO : ScriptableObject
{
    public ESettingsID SettingsID;
    public SettingsOption[] SettingsOptions = new SettingsOption[0];

    /// <summary>An option of the settings: its short description and its values (places).</summary>
    [Serializable]
    public class SettingsOption
    {
        public string ShortDescription;
        public Vector2[] values = new Vector2[0];

        /// <summary>The option's values of type T.</summary>
        public IEnumerable<T> GetValues<T>() => values.OfType<T>();
    }
}
