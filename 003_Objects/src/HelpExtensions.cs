using System;
using UnityEngine;

/// <summary>Small helpers the help and settings panels use.</summary>
public static class HelpExtensions
{
    public static bool IsOneOf(this EGameMode mode, params EGameMode[] modes) => Array.IndexOf(modes, mode) >= 0;

    /// <summary>A special duck: a role that plays for the ducks other than the duck itself.</summary>
    public static bool IsSpecialDuck(this RoleType type) => type != RoleType.Duck && type.GetFaction() == ERoleFaction.Ducks;

    /// <summary>Copies the text to the clipboard.</summary>
    public static void Copy(this string text) => GUIUtility.systemCopyBuffer = text;

    /// <summary>Destroys the object.</summary>
    public static void Obliterate(this GameObject gameObject) => UnityEngine.Object.Destroy(gameObject);
}
