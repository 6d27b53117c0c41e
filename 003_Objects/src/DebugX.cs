using UnityEngine;

/// <summary>The game's debug log.</summary>
public static class DebugX
{
    /// <summary>Writes the message to the log.</summary>
    public static void Log(string message) => Debug.Log(message);
}
