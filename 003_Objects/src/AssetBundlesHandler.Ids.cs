using System;
using System.Collections;
using System.Linq;

public partial class AssetBundlesHandler
{
    /// <summary>
    /// An asset handed to a caller: its object.
    /// </summary>
    public class LoadedAsset<T> where T : UnityEngine.Object
    {
        public T content;
    }

    /// <summary>The folders of the shared pictures and of the menu icons.</summary>
    public string universalPath = System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "universal");
    public string menuIconsPath = System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "menu_icons");

    /// <summary>
    /// Hands each loaded asset of the bundle (the preloaded assets keyed "bundle/name") to completed, one call per asset.
    /// </summary>
    public static void GetAssetsFromBundle(string assetBundle, string[] assetNames, Action<LoadedAsset<UnityEngine.Object>> completed)
    {
        if (PreloadedAssets == null)
            return;
        foreach (var pair in PreloadedAssets.Where(p => p.Key.StartsWith(assetBundle + "/")).ToList())
            completed(new LoadedAsset<UnityEngine.Object> { content = pair.Value.GetAsset<UnityEngine.Object>() });
    }

    /// <summary>
    /// Hands the loaded asset of the id ("bundle/name") to completed as a T, once it is loaded; waits a frame at most
    /// per try, for tries frames, then gives up.
    /// </summary>
    public static IEnumerator GetAssetsFromId<T>(string assetId, int tries, Action<LoadedAsset<T>> completed) where T : UnityEngine.Object
    {
        for (int i = 0; ; i++)
        {
            if (PreloadedAssets != null && assetId != null && PreloadedAssets.TryGetValue(assetId, out var asset) && asset.GetAsset<T>() != null)
            {
                completed(new LoadedAsset<T> { content = asset.GetAsset<T>() });
                yield break;
            }
            if (i >= tries)
                yield break;
            yield return null;
        }
    }

    /// <summary>Lets go of the bundle's loaded assets.</summary>
    public static void HandleAsset(string assetBundle)
    {
        if (PreloadedAssets == null)
            return;
        foreach (var key in PreloadedAssets.Keys.Where(k => k.StartsWith(assetBundle + "/")).ToList())
            PreloadedAssets.Remove(key);
    }
}
