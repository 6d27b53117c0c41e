using System;
using UnityEngine;

/// <summary>
/// The game's log by subject: messages go to Unity's log tagged with their context, and notices for
/// the player are raised through Notified.
/// </summary>
public static class LoggingManager
{
	public static event Action<NotificationType> Notified;

	public static void Log(string message, LogContext context = LogContext.General, LogType type = LogType.Log)
	{
		string line = "[" + context + "] " + message;
		switch (type)
		{
			case LogType.Error:
			case LogType.Assert:
			case LogType.Exception:
				Debug.LogError(line);
				break;
			case LogType.Warning:
				Debug.LogWarning(line);
				break;
			default:
				Debug.Log(line);
				break;
		}
	}

	public static void Log(Exception exception, LogContext context = LogContext.General)
	{
		Log(exception.ToString(), context, LogType.Exception);
	}

	/// <summary>Logs the notice and hands it to whoever shows notices.</summary>
	public static void Notify(NotificationType notification)
	{
		Log("Notice: " + notification);
		Notified?.Invoke(notification);
	}
}
