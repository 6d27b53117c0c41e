using UnityEngine;

public partial class AssetBundlesHandler
{
    /// <summary>The key of the offer whose downloaded content is in the local content folder; empty when none is.</summary>
    public string dlcFolderDate = string.Empty;

    /// <summary>The bundle of the name for this platform, or null when no bundle of that name is listed.</summary>
    public AssetBundleData? GetAssetBundleData(string bundleName)
    {
        if (bundlesToLoad == null || string.IsNullOrEmpty(bundleName))
            return null;

        AssetBundleLocation location = bundlesToLoad.Find(bundle => bundle.name == bundleName);
        if (location == null)
            return null;

        return Application.platform switch
        {
            RuntimePlatform.OSXPlayer or RuntimePlatform.OSXEditor => location.osx,
            RuntimePlatform.Android => location.android,
            RuntimePlatform.IPhonePlayer => location.iOS,
            _ => location.windows
        };
    }
}
