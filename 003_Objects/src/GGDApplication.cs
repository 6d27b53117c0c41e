/*
 * Static application helpers for quitting, platform lookup and a platform-plus-device-name string.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using UnityEngine;
using Objects;

public static class GGDApplication
{
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static void Quit(int exitCode = 0)
	{
		// The flag is raised before any shutdown branch runs.
		GGDApplication.isClosing = true;
		// GetPlatform always returns Windows, so the process is killed here, and the trailing
		// Application.Quit is reached only through the other branches.
		switch (GGDApplication.GetPlatform())
		{
		case GGDApplication.EGGDPlatform.Windows:
			Process.GetCurrentProcess().Kill();
			break;
		case GGDApplication.EGGDPlatform.OSX:
			Application.Quit(exitCode);
			break;
		case GGDApplication.EGGDPlatform.Android:
			AndroidUtils.ForceClose();
			break;
		case GGDApplication.EGGDPlatform.iOS:
			Application.Quit(exitCode);
			break;
		}
		Application.Quit(exitCode);
	}

	public static GGDApplication.EGGDPlatform GetPlatform()
	{
		return GGDApplication.EGGDPlatform.Windows;
	}

	public static string GetPlatformString()
	{
		if (User.Instance.properties == null)
		{
			return string.Empty;
		}
		// Empty until user properties exist; otherwise the platform and device name are joined by
		// an underscore, so platform "pc" on device "DESK1" gives "pc_DESK1".
		return User.Instance.properties.platform + "_" + GGDApplication.GetMachineName();
	}

	public static string GetMachineName()
	{
		return SystemInfo.deviceName;
	}

	public static bool isClosing = false;

	[Serializable]
	public enum EGGDPlatform
	{
		Windows,
		OSX,
		Android,
		iOS,
		Unknown
	}
}
