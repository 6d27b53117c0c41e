using System;
using System.IO;

public partial class AssetBundlesHandler
{
    /// <summary>The kinds of asset a player shows: its theme, its effect, its gate.</summary>
    public enum Type
    {
        Theme,
        Effect,
        Gate
    }

    /// <summary>An asset got: where it is kept.</summary>
    public class DownloadedAsset
    {
        public string AssetUrl;
    }

    /// <summary>Gets the asset of the id and kind; done is told where it is kept (this device's folder of the kind).</summary>
    public static void DownloadAsset(string assetId, Type type, Action<DownloadedAsset> done) =>
        done?.Invoke(new DownloadedAsset
        {
            AssetUrl = Path.Combine(UnityEngine.Application.persistentDataPath, type.ToString().ToLowerInvariant(), assetId)
        });
}
