using UnityEngine;

/// <summary>
/// The game's run state as the singletons ask it: whether the game is playing, whether a
/// duplicate may be torn down, and whether the device is online.
/// </summary>
public static class CustomGameManager
{
	public enum NetworkState
	{
		Offline,
		Online
	}

	public static NetworkState CurrentNetworkState =>
		Application.internetReachability == NetworkReachability.NotReachable ? NetworkState.Offline : NetworkState.Online;

	public static bool IsPlaying(Object caller) => Application.isPlaying;

	/// <summary>
	/// A duplicate may be destroyed only while the game runs (not while the editor previews it).
	/// </summary>
	public static bool IsFreeToTransition(Object caller) => Application.isPlaying;
}
