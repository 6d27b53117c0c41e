using UnityEngine;

/// <summary>
/// Log lines in a colour, so that one tracker's lines stand out in the console.
/// </summary>
public static class ColorTool
{
    public static void LogColor(string message, Color color) =>
        Debug.Log($"<color=#{ColorUtility.ToHtmlStringRGB(color)}>{message}</color>");
}
