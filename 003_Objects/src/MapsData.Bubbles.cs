using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class MapsData
{
    /// <summary>
    /// Where a map can be played: in local play or online.
    /// </summary>
    public enum MapTarget
    {
        Local,
        Online
    }

    /// <summary>The maps of the menu.</summary>
    public List<MapBubble> maps => mapsInfo != null ? mapsInfo.ToList() : new List<MapBubble>();

    /// <summary>The maps that may be picked for the target: those shown in map select, and online only those out of beta and not coming soon.</summary>
    public List<MapBubble> GetValidMap(MapTarget target) =>
        maps.Where(m => m.canShowInMapSelect && (target == MapTarget.Local || (!m.isMapInBeta && !m.isMapComingSoon))).ToList();

    public partial class MapBubble
    {
        public string title => name;
        public string Title => Managers.LocalizationManager.Ins.GetEntry(translationKey, name);
        public string Description => description;
        public Sprite image => smallMapIcon;
        public List<MapSelectFeature> mapFeatures => features != null ? features.ToList() : new List<MapSelectFeature>();

        public string GetNumberOfPlayersRecommended() => recommended.ToString();
    }

    public partial class MapSelectFeature
    {
        /// <summary>The feature's text in the current language, or its fallback.</summary>
        public string getFetureAsText() => Managers.LocalizationManager.Ins.GetEntry(featureKey, featureFallback);
    }
}
