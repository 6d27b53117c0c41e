using UnityEngine;

/// <summary>The panels' screen settings: the UI's scale (the player's setting, 130 by default).</summary>
public static class PanelSN
{
    public static float UiScale => PlayerPrefs.GetFloat("UiScale", 130f);
}
