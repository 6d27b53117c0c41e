/*
 * Inspector data for the map menu: an array of map entries and an array of map ids used as
 * filters. Each entry holds its id, translation key, display text, recommended value, feature
 * list, icon, unlock requirements, and availability and status flags.
 */
using System;
using UnityEngine;

public partial class MapsData : RaldeTra
{
	[Serializable]
	public partial class MapBubble
	{
		[SeparatorAttribute("Map Ids", true)]
		public string translationKey;
		public EMap mapId;

		[SeparatorAttribute("Map Details", true)]
		public string name;
		public string description;
		public int recommended;
		public MapsData.MapSelectFeature[] features;
		public Sprite smallMapIcon;

		[SeparatorAttribute("Unlockables Required", true)]
		public string requiredUnlockableId;
		public string purchasePackId;
		public string unlockCost;

		[SeparatorAttribute("Map Availability", true)]
		public bool canShowInMapSelect;
		public bool canShowInExploreMode;

		[SeparatorAttribute("Map Options", true)]
		public bool isMapInBeta;
		public bool isMapComingSoon;
	}

	[Serializable]
	public partial class MapSelectFeature
	{
		/// <summary>
		/// Each feature is a key plus fallback text, both plain strings.
		/// </summary>
		public string featureKey;
		public string featureFallback;
	}

	[SeparatorAttribute("In Menu", true)]
	public MapsData.MapBubble[] mapsInfo;
	public EMap[] mapFilters;
}
