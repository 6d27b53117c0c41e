using System;

/// <summary>
/// Runs Steam calls again when they throw: a request is tried once and then as many more times as its
/// retries, and its failure action runs when every try threw. There is none while Steam is not running.
/// </summary>
public class SteamRequestRetries
{
	private static readonly SteamRequestRetries instance = new SteamRequestRetries();

	public static SteamRequestRetries Store()
	{
		return SteamManager.Initialized ? instance : null;
	}

	public void Request(string label, int retries, Action request, Action onFailed)
	{
		for (int attempt = 0; attempt <= retries; attempt++)
		{
			try
			{
				request();
				return;
			}
			catch (Exception e)
			{
				LoggingManager.Log(label + " failed (try " + (attempt + 1) + "): " + e.Message, LogContext.Steam, UnityEngine.LogType.Warning);
			}
		}
		onFailed?.Invoke();
	}
}
