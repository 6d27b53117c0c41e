using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Short messages shown to the player for a moment, newest last.
/// </summary>
public static class ToastMessage
{
    public static readonly List<string> Shown = new List<string>();

    public static void Display(string message)
    {
        Shown.Add(message);
        Debug.Log("[Toast] " + message);
    }
}
