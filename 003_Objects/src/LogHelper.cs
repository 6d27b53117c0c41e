using UnityEngine;

/// <summary>
/// Logs the game's errors with their values filled in.
/// </summary>
public static class LogHelper
{
	public static void Error(string format, params object[] args) => Debug.LogError(string.Format(format, args));
}
