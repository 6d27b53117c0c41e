/*
 * Per-map configuration held as plain serializable fields: areas, tasks, sabotages, vents, doors,
 * spawn positions, zone geometry, feature flags and counts, timed events and NPCs. MapInfos
 * collects these in a dictionary keyed by string. MapDayAndNightCycleInfo pairs a game mode with
 * day and night cycle times and offers a Default factory. Nothing here validates or derives
 * values; each field stays as set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Objects.Shared;

[Serializable]
public class MapInfo
{
	public bool useAreas;

	public List<AreaInfos> areas;

	public List<TaskInfo> tasks;

	public List<SabotageInfo> sabotages;

	public int sabotageConfigurations;

	public List<Vent> vents;

	public List<DoorInfo> doors;

	public List<int> stingers;

	public Vector2[] AISpawnPositions;

	public bool hasJail;

	public string jailRoomName;

	public Vector2[] jailSpawnPositions;

	/// <summary>
	/// keysCount and keysSpawnPositionsCount are separate values; nothing here checks one against
	/// the other.
	/// </summary>
	public int keysCount;

	public int keysSpawnPositionsCount;

	public float miniMapBaseFactorX;

	public float miniMapBaseFactorY;

	public List<Vector2> LobbySpawnPoints;

	public List<Vector2> MapStartSpawnPoints;

	public List<Vector2> MapRandomStartSpawnPoints;

	public Vector2 EmergencyBellPos;

	/// <summary>
	/// Circle-zone centers and sizes are parallel arrays, next to a single initial position and two
	/// radii; nothing here checks that the arrays have equal length.
	/// </summary>
	public Vector2[] CircleZoneSpawnCenterTLC;

	public Vector2[] CircleZoneSpawnSizeTLC;

	public Vector2 CircleZoneInitialPositionTLC;

	public float CircleZoneInitialRadiusTLC;

	public float CircleZoneFirstRadiusTLC;

	public bool hasGods;

	public int bridgesCount;

	public int torchesCount;

	public List<Vector2> torches;

	public int spawnablePrefabsCount;

	public int spawnableSpawnPositionsCount;

	public int[] adventurerRelevantSabotageConfigs;

	public int artifactPrefabsCount;

	public int artifactSpawnPositionsCount;

	public int numberOfArtifacts;

	public int artifactCooldown;

	public int numberOfDynamicArtifacts;

	public int candleCooldown;

	public MapDayAndNightCycleInfo[] dayAndNightCycleInfos;

	public TeleportLocationInfo[] teleportLocationInfos;

	public GodzillaBuildingInfo[] godzillaBuildingInfos;

	public bool hasBell;

	public int bellSpawnPositionsCount;

	public bool hasMovementVents;

	public int achievementId;

	public int winAchievementId;

	public bool hasEnvironmentKills;

	public int tasksPerPlayer;

	public bool hasSandstorm;

	public bool hasLocusts;

	public List<string> locustRooms;

	public List<MapEvent> mapEvents;

	public Vector2 shuttleButtonLeft;

	public Vector2 shuttleButtonRight;

	public List<NPC> npcList;

	/// <summary>
	/// The pickup window bounds are raw long values, unlike MapEvent, which uses DateTime for its
	/// start and end.
	/// </summary>
	public long pickupSpawnStartDate;

	public long pickupSpawnEndDate;

	public int pickupPrefabsCount;

	public int pickupSpawnPositionsCount;

	public int numberOfPickups;

	public int pickupCooldown;

	public int[] pickupDisabledNonClassicSpawnIds;
}

[Serializable]
public class MapEvent
{
	public string skinName;

	public DateTime startDate;

	public DateTime endDate;
}

[Serializable]
public partial class MapDayAndNightCycleInfo
{
	public int gameMode;

	public int dayCycleTime;

	public int nightCycleTime;

	/// <summary>
	/// Stores the three values as given, with no range check.
	/// </summary>
	public MapDayAndNightCycleInfo(int _gameMode, int _dayCycleTime, int _nightCycleTime)
	{
		gameMode = _gameMode;
		dayCycleTime = _dayCycleTime;
		nightCycleTime = _nightCycleTime;
	}

	/// <summary>
	/// Builds a new instance on every call, with game mode 1, day cycle time 35 and night cycle
	/// time 25, so a caller can change it without touching another caller's copy.
	/// </summary>
	public static MapDayAndNightCycleInfo Default()
	{
		return new MapDayAndNightCycleInfo(1, 35, 25);
	}
}

[Serializable]
public class MapInfos
{
	/// <summary>
	/// Indexing a key that is missing throws KeyNotFoundException; TryGetValue avoids that.
	/// </summary>
	public Dictionary<string, MapInfo> mapInfos;
}
