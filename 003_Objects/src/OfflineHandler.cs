using UnityEngine;

/// <summary>Whether the game plays offline: chosen so, or with no network at all.</summary>
public static class OfflineHandler
{
	/// <summary>Set when the game is run offline on purpose.</summary>
	public static bool isOffline;

	/// <summary>Whether the game is offline: run so, or the device has no network.</summary>
	public static bool IsOfflined => isOffline || Application.internetReachability == NetworkReachability.NotReachable;
}
