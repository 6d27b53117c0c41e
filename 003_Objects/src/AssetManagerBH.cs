using System;
using UnityEngine;

/// <summary>The asset bundle the map's visuals come from.</summary>
public class AssetManagerBH : MonoBehaviour
{
    /// <summary>The bundle the map's assets are in; none when they are built into the game.</summary>
    public class AssetBundleReference
    {
        public AssetBundle Bundle;

        /// <summary>Runs the action once with the bundle.</summary>
        public void ExecuteOnce(Action<AssetBundle> action) => action(Bundle);
    }

    public AssetBundleReference CurrentAssetBundleReference = new AssetBundleReference();
}
