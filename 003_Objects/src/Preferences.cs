using System;

/// <summary>
/// The player's saved preferences.
/// </summary>
[Serializable]
public class Preferences
{
    public bool musicEnable = true;
}
