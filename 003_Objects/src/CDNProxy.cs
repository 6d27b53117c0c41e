using UnityEngine;

/// <summary>The channel the game talks to its backends through: "Mobile" on a phone, "Steam" on a computer.</summary>
public static class CDNProxy
{
	public static string COMMUNICATION_TYPE => Application.isMobilePlatform ? "Mobile" : "Steam";
}
