using System;
using UnityEngine;

/// <summary>
/// The crash reporting of the app: exceptions the game caught and went on from are logged.
/// </summary>
public class CrashAppsHandler : MonoBehaviour
{
	public readonly CrashReporter CrashApps = new CrashReporter();

	public class CrashReporter
	{
		public void LogHandledException(Exception _exception)
		{
			Debug.LogException(_exception);
		}
	}
}
