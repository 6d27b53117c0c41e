using System;
using System.Collections.Generic;
using Managers;

/// <summary>A room's 4x4 matrix of bits (which of its four sides lead to which).</summary>
[Serializable]
public class StoredRoomBits
{
	public bool[,] Data = new bool[4, 4];
}

[Serializable]
public class StoredRoomBuilder
{
	public string RoomID;
	public StoredRoomBits Bits = new StoredRoomBits();
}

[Serializable]
public class StoredZoneBuilder
{
	public List<StoredRoomBuilder> Rooms = new List<StoredRoomBuilder>();
}

[Serializable]
public class StoredZonesBuilder
{
	public List<StoredZoneBuilder> Zones = new List<StoredZoneBuilder>();
}

/// <summary>The map's zones and rooms, as the entities read and patch them.</summary>
public static class ZonesHandler
{
	/// <summary>The zone things are placed in when no other is given.</summary>
	public const int DefaultZone = 0;

	private static StoredZonesBuilder zonesData = new StoredZonesBuilder();

	/// <summary>Raised when the zones' data was replaced.</summary>
	public static event Action<StoredZonesBuilder> OnZonesDataOverridden;

	public static StoredZonesBuilder GetZonesData()
	{
		return zonesData;
	}

	/// <summary>Replaces the zones' data; the rooms' paths are recalculated and the listeners told when asked.</summary>
	public static void OverrideZonesData(StoredZonesBuilder _data, bool _recalculatePaths, bool _notify)
	{
		zonesData = _data ?? new StoredZonesBuilder();
		if (_recalculatePaths)
		{
			foreach (StoredZoneBuilder zone in zonesData.Zones)
			{
				foreach (StoredRoomBuilder room in zone.Rooms)
				{
					InstanceManager.RaycastManager.RecalculateImportantPaths(room.RoomID);
				}
			}
		}
		if (_notify)
		{
			OnZonesDataOverridden?.Invoke(zonesData);
		}
	}
}
