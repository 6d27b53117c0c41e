using System;
using UnityEngine;

/// <summary>
/// The player analytics: errors are logged with what the game was doing.
/// </summary>
public static class PlayerAnalyticsManager
{
    public static void LogException(string context, Exception exception)
    {
        Debug.LogError(context + ": " + exception.Message);
        Debug.LogException(exception);
    }
}
