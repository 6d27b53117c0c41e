using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class AssetBundlesHandler
{
    /// <summary>The menu theme chosen now: the first dated one of the menu themes (empty when none is).</summary>
    public static string GetChosenMenuTheme() => MenuThemesAsset()?.menuThemes?.GetFirstChosenTheme() ?? string.Empty;

    /// <summary>The menu background chosen now, the same way.</summary>
    public static string GetChosenMenuBackground() => MenuThemesAsset()?.menuThemes?.GetFirstChosenBackground() ?? string.Empty;

    private static MenuThemes MenuThemesAsset() => Resources.Load<MenuThemes>(nameof(MenuThemes));

    /// <summary>Hands the package of the bundle (its assets kept under Resources/bundle) to loaded.</summary>
    public static void LoadAssetBundlePackage(string bundle, Action<AssetPackageToLoad> loaded) =>
        loaded(new AssetPackageToLoad { bundle = bundle });

    public partial class AssetPackageToLoad
    {
        public string bundle;

        /// <summary>Loads every asset of type T of the bundle.</summary>
        public AssetLoadOperation LoadAllAssetsAsync<T>() where T : UnityEngine.Object =>
            new AssetLoadOperation(new Asset { loaded = Resources.LoadAll<T>(bundle ?? string.Empty), gameObject = new GameObject(bundle) });
    }

    /// <summary>A load that has finished: a handler added to completed gets the asset at once.</summary>
    public class AssetLoadOperation
    {
        private readonly Asset asset;

        public AssetLoadOperation(Asset asset) => this.asset = asset;

        public event Action<Asset> completed
        {
            add => value?.Invoke(asset);
            remove { }
        }
    }

    public partial struct Asset
    {
        internal UnityEngine.Object[] loaded;
        internal GameObject gameObject;

        public IEnumerable<T> GetAllAssetsLoaded<T>() where T : UnityEngine.Object => (loaded ?? new UnityEngine.Object[0]).OfType<T>();

        /// <summary>The object the bundle's assets were loaded under.</summary>
        public GameObject GetGameObject() => gameObject;
    }
}
