using System;
using UnityEngine;

/// <summary>Writes the game's warnings and caught exceptions to the log.</summary>
public static class LoggerHelper
{
    public static void LogWarning(string message) => Debug.LogWarning(message);

    public static void LogException(Exception exception) => Debug.LogException(exception);
}
