/// <summary>
/// Serializable Download subtype that holds an asset bundle handle, a local-source flag, public
/// open and opening flags, and name arrays for bundle contents and preloaded assets, exposing the
/// contents array through BundleContents.
/// </summary>
[System.Serializable]
public class AssetBundleDownload : Download
{
    private UnityEngine.AssetBundle assetBundle;
    private bool isLocal;
    public bool isOpen;
    public bool isOpening;
    private string[] preloadedAssets;
    private string[] bundleContents;
    public AssetBundleDownload() : base(null, null, null, null, 0, false) { }
    /// <summary>
    /// The base constructor takes the attempt limit before the local flag, so maxAttempts and
    /// useLocal are passed in swapped order relative to this signature.
    /// </summary>
    public AssetBundleDownload(string fileName, string url, string localHash, string remoteHash, string[] contents, string[] preloads, bool useLocal, int maxAttempts) : base(fileName, url, localHash, remoteHash, maxAttempts, useLocal) { }
    /// <summary>
    /// Returns the stored array reference itself, so callers can change its elements.
    /// </summary>
    public string[] BundleContents { get { return bundleContents; } }
    public override bool CheckHashAndStoreFile() { return false; }
    protected override System.Collections.IEnumerator CheckAndDownloadFile() { return null; }
    public override System.Collections.IEnumerator LoadFromBackup() { return null; }
    public System.Collections.IEnumerator LoadAssetBundle(bool init) { return null; }
    public System.Collections.IEnumerator LoadLocalAssetBundle(bool init) { return null; }
    public System.Collections.IEnumerator LoadRemoteAssetBundle(bool init) { return null; }
    public void UnloadAssetBundle(bool unloadAll) { }
    public System.Collections.IEnumerator LoadAssetAsync(string key, System.Action<AssetBundlesHandler.Asset> callback) { return null; }
    public override void Unload() { }
}
