using Handlers;
using Managers.GameManagers;
using Photon.Pun;

public interface IMapWithFeatures
{
	MapFeature[] GetMapFeatures();

	void FeatureEnable(EMapFeature _feature);

	void FeatureDisable(EMapFeature _feature);

	/// <summary>
	/// Applies a replicated enabled state, unlike FeatureEnable and FeatureDisable.
	/// </summary>
	void FeatureReplication(EMapFeature _feature, bool _isEnabled);
}

public static class MapWithFeaturesExtensions
{
	/// <summary>The map's feature with the given identifier, or null when the map has none.</summary>
	public static MapFeature GetMapFeature(this IMapWithFeatures map, EMapFeature feature) =>
		System.Array.Find(map.GetMapFeatures() ?? new MapFeature[0], f => f != null && f.GetFeatureIdentifier == feature);

	/// <summary>Turns the map's own feature on, on this client.</summary>
	public static void FeatureEnableLocal(this IMapWithFeatures map, EMapFeature feature) => map.GetMapFeature(feature)?.SetFeature(true);

	/// <summary>Turns the map's own feature off, on this client.</summary>
	public static void FeatureDisableLocal(this IMapWithFeatures map, EMapFeature feature) => map.GetMapFeature(feature)?.SetFeature(false);

	/// <summary>The first of the features that is a T, if any.</summary>
	public static bool TryGetFeature<T>(this MapFeature[] features, out T feature) where T : MapFeature
	{
		feature = System.Array.Find(features, f => f is T) as T;
		return feature != null;
	}

	/// <summary>Applies a replicated state to the map's own feature.</summary>
	public static void FeatureReplicationLocal(this IMapWithFeatures map, EMapFeature feature, bool isEnabled) =>
		map.GetMapFeature(feature)?.SetFeature(isEnabled);

	/// <summary>
	/// The master client turns each of the map's features on or off for every client (FeatureEnable and FeatureDisable,
	/// which the clients replicate), as the room's game mode plays with it.
	/// </summary>
	public static void SetFeaturesOfMode(this IMapWithFeatures map)
	{
		if (!PhotonNetwork.IsMasterClient) return;
		foreach (MapFeature feature in map.GetMapFeatures() ?? new MapFeature[0])
		{
			if (feature == null) continue;
			bool played = GameModeController.HasInstance && GameModeController.Instance.HasMapFeature(feature.GetFeatureIdentifier);
			if (played)
				map.FeatureEnable(feature.GetFeatureIdentifier);
			else
				map.FeatureDisable(feature.GetFeatureIdentifier);
			UnityEngine.Debug.Log($"[MAP] {MapManager.CurrentMap}'s {feature.GetFeatureIdentifier} is {(feature.IsEnabled ? "on" : "off")}");
		}
	}

	/// <summary>
	/// Turns the map's feature on or off on every client, through the map's view (its FeatureReplication RPC), or
	/// here alone when not in a room or the map has no view.
	/// </summary>
	public static void FeatureReplicate(this IMapWithFeatures map, EMapFeature feature, bool isEnabled)
	{
		PhotonView view = map is GameplayMapManager manager ? manager.photonView : null;
		if (PhotonNetwork.InRoom && view != null)
			view.RPC(nameof(IMapWithFeatures.FeatureReplication), RpcTarget.All, feature, isEnabled);
		else
			map.FeatureReplication(feature, isEnabled);
	}
}
