using UnityEngine;

/// <summary>
/// The screen's safe mode (for screens seen from afar, such as a TV): panels then drive their
/// pointer with the stick axes and aim at the screen centre instead of following the touch.
/// </summary>
public static class SafeArea
{
    private const string SafeModeKey = "SafeMode";

    public static bool IsSafeMode() => PlayerPrefs.GetInt(SafeModeKey, 0) != 0;

    public static void SetSafeMode(bool on) => PlayerPrefs.SetInt(SafeModeKey, on ? 1 : 0);
}
