/*
 * Declares the state for loading Unity asset bundles: a queue of asset packages to load, with a
 * flag and coroutine handle for loading, a list of bundle locations carrying per-platform remote
 * paths and hashes, static dictionaries shared by every instance for downloads, manifest entries
 * and preloaded assets, and a per-instance asset cache paired with a queue of keys.
 */
using System;
using System.Collections.Generic;

public partial class AssetBundlesHandler : Singleton<AssetBundlesHandler>
{
    /// <summary>
    /// Serialized so it can be set in the Unity inspector while staying private.
    /// </summary>
    [UnityEngine.SerializeField]
    private bool skipManifestCheck = false;
    public bool swapToBetaLink = false;
    private Queue<AssetBundlesHandler.AssetPackageToLoad> loadAssetQueue;
    private bool isLoadingAsset;
    private UnityEngine.Coroutine loadingAssetCoroutine;
    private const int MAX_ASSETBUNDLES_TO_RUN = 500;
    public List<AssetBundlesHandler.AssetBundleLocation> bundlesToLoad;
    public static readonly Dictionary<string, AssetBundleDownload> AssetBundleDictionary;
    public static readonly Dictionary<string, string> AssetBundleManifest;
    public static readonly Dictionary<string, AssetBundlesHandler.Asset> PreloadedAssets;
    public static string S3_LINK;
    /// <summary>
    /// AssetCache and AssetCacheOrder are readonly, so the collections themselves are never
    /// replaced after construction.
    /// </summary>
    private readonly Dictionary<string, AssetBundlesHandler.Asset> AssetCache;
    private readonly Queue<string> AssetCacheOrder;
    private const int MAX_ASSETS_TO_CACHE = 200;
    public const string UNLOCKABLES_BUNDLE = "unlockables";
    public const string ACHIEVEMENTS_BUNDLE = "achievements";
    public const string MENUSPLASH_BUNDLE = "menu_splash";
    
    [Serializable]
    public class AssetBundleLocation
    {
        public string name;
        public string[] bundleContents;
        public string[] assetsToPreload;
        public bool useLocal;
        /// <summary>
        /// One entry per platform, each holding its own remote path and hash.
        /// </summary>
        public AssetBundlesHandler.AssetBundleData windows;
        public AssetBundlesHandler.AssetBundleData osx;
        public AssetBundlesHandler.AssetBundleData android;
        public AssetBundlesHandler.AssetBundleData iOS;
    }

    [Serializable]
    public struct AssetBundleData
    {
        public string remotePath;
        public string hash;
    }

    public partial class AssetPackageToLoad
    {
        public AssetBundlesHandler.AssetToLoad[] assetToLoads;
        private System.Action<AssetBundlesHandler.AssetPackageToLoad> completed;
    }

    public abstract class AssetToLoad
    {
        public string assetName;
        public string assetBundle;
        public AssetBundlesHandler.Asset asset;
    }

    public class GenericAssetToLoad : AssetBundlesHandler.AssetToLoad
    {
        private System.Action<AssetBundlesHandler.Asset> callback;
    }

    public class TypeAssetToLoad<T> : AssetBundlesHandler.AssetToLoad
    {
        private T obj;
        private System.Action success;
        /// <summary>
        /// Receives the loaded Asset, the stored obj and the success action.
        /// </summary>
        private System.Action<AssetBundlesHandler.Asset, T, System.Action> callback;
    }

    public partial struct Asset
    {
        private UnityEngine.Object asset;

        /// <summary>
        /// The as cast gives null both when no object is stored and when it is not a T, for example
        /// a Texture2D requested as a Sprite.
        /// </summary>
        public T GetAsset<T>() where T : UnityEngine.Object => asset as T;

        /// <summary>
        /// Unity's overloaded != also counts a destroyed object as null, so its name is not read.
        /// </summary>
        public string AssetName => asset != null ? asset.name : null;

        /// <summary>The room the asset belongs to; null for every room.</summary>
        public string RoomId;
    }
}
