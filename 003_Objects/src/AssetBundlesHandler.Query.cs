using System;

public partial class AssetBundlesHandler
{
    /// <summary>
    /// What QueryAsset found: the objects of the asset.
    /// </summary>
    public class QueriedAsset
    {
        public UnityEngine.Object[] data;
    }

    /// <summary>
    /// Answers the asset assetName of the bundle assetBundle from the preloaded assets (keyed "bundle/name"),
    /// or null when it is not loaded or fromPreloaded is off.
    /// </summary>
    public void QueryAsset(string assetBundle, string assetName, Action<QueriedAsset> completed, bool fromPreloaded)
    {
        if (fromPreloaded && PreloadedAssets != null && PreloadedAssets.TryGetValue(assetBundle + "/" + assetName, out var asset))
            completed(new QueriedAsset { data = new[] { asset.GetAsset<UnityEngine.Object>() } });
        else
            completed(null);
    }
}
