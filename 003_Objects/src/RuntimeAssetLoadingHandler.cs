using UnityEngine;

/// <summary>
/// Loads the game's assets while it runs: core assets ship in Resources, the others come in downloaded
/// bundles (none here until one is registered).
/// </summary>
public class RuntimeAssetLoadingHandler
{
	public static RuntimeAssetLoadingHandler Instance { get; } = new RuntimeAssetLoadingHandler();

	/// <summary>The keys whose assets come in a downloaded bundle.</summary>
	public readonly System.Collections.Generic.HashSet<string> nonCoreBundles = new System.Collections.Generic.HashSet<string>();

	public GameObject InstantiateAssetAsGameObject(GameObject asset) => Object.Instantiate(asset);

	public bool IsNonCoreAssetBundle(string key) => key != null && this.nonCoreBundles.Contains(key);

	/// <summary>The asset at the path (of Resources); null when there is none.</summary>
	public T LoadAssetFromBundle<T>(string path) where T : Object => Resources.Load<T>(path);
}
