using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The AI entities' shared assets: the fart sound sets each map zone can play.
/// </summary>
public static partial class AIManager
{
	/// <summary>Null while no sound set is loaded.</summary>
	public static ZonePool aiFartsPool;

	/// <summary>Sound sets by zone index; zone -1 holds the sets for no zone in particular.</summary>
	public class ZonePool
	{
		public readonly Dictionary<int, List<StringKeyable<AssetBundlesHandler.Asset>>> Zones = new Dictionary<int, List<StringKeyable<AssetBundlesHandler.Asset>>>();

		/// <summary>A random set of the zone, or null when the zone has none.</summary>
		public StringKeyable<AssetBundlesHandler.Asset> GetRandom(int zoneID)
		{
			return this.Zones.TryGetValue(zoneID, out List<StringKeyable<AssetBundlesHandler.Asset>> sets) && sets.Count > 0 ? sets[Random.Range(0, sets.Count)] : null;
		}
	}
}
