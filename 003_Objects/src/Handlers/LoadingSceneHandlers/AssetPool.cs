using System;
using System.Collections.Generic;
using UnityEngine;

namespace Handlers.LoadingSceneHandlers
{
    /// <summary>
    /// The loading panel's backgrounds, each kept for a month (and a day of it, or all its days when
    /// day is 0) and loaded from its resource path. A background once shown leaves the pool.
    /// </summary>
    public class AssetPool : Singleton<AssetPool>
    {
        [Serializable]
        public class SubjectAsset
        {
            public Month month;
            public int day;
            public string path;
            [NonSerialized] public Sprite loaded;
        }

        public List<SubjectAsset> assets = new List<SubjectAsset>();

        /// <summary>A random background of that day of that month; null when the pool has none.</summary>
        public SubjectAsset GetRandomAssetBySubject(int month, int day) =>
            Pick(asset => (int)asset.month == month && (asset.day == 0 || asset.day == day));

        /// <summary>A random background of the given month; null when the pool has none.</summary>
        public SubjectAsset GetRandomAssetBySubject(object month) =>
            Pick(asset => Equals(asset.month, (Month)month));

        private SubjectAsset Pick(Predicate<SubjectAsset> match)
        {
            List<SubjectAsset> found = assets.FindAll(match);
            return found.Count == 0 ? null : found[UnityEngine.Random.Range(0, found.Count)];
        }

        public void RemoveFromPool(Sprite sprite) => assets.RemoveAll(asset => asset.loaded != null && asset.loaded == sprite);
    }
}
