/*
 * Serializable mall state: floors list locations, and warps tie a floor and location to a
 * destination point. A backend response carries a package of room availability, gacha machines
 * keyed by string and lost-and-found state. PlayerMallLocation tracks where a player is, together
 * with a scene prefix.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using Objects;
using Assets.Scripts.Objects;

[Serializable]
public partial class MallFloor
{
	public List<Location> locations;
}

[Serializable]
public partial class MallWarp
{
	public int floor;
	public Location location;
	public Vector3 destination;
}

[Serializable]
public partial class PlayerMallLocation
{
	public int floor;
	public Location location;
	public string scenePrefix;

	public PlayerMallLocation(int floor, Location location, string prefix)
	{
		// Goes through SetLocation, so construction and later moves set floor and location the
		// same way.
		SetLocation(floor, location);
		scenePrefix = prefix;
	}

	public void SetLocation(int floor, Location location)
	{
		this.floor = floor;
		this.location = location;
	}

	public bool IsTheSameLocation(PlayerMallLocation other)
	{
		// A null other gives false. scenePrefix is not compared, so two entries with equal floor
		// and location but different prefixes count as the same.
		return other != null && floor == other.floor && location == other.location;
	}

	public string GetLocationName()
	{
		return null;
	}
}

[Serializable]
public class MallPackageResponse : BackendResponse
{
	public MallPackage body;
}

[Serializable]
public partial class MallPackage
{
	public Dictionary<Location, bool> roomAvailability;
	public PeckAndClaw peckAndClaw;
	public LostAndFound lostAndFound;
}

[Serializable]
public partial class PeckAndClaw
{
	public Dictionary<string, GachaMachine> machines;
}

[Serializable]
public partial class LostAndFound
{
	public bool hasActive;
	public LostAndFoundItem item;
}

[Serializable]
public class LostAndFoundItem
{
	public string unlockableId;
	public long startDate;
	public long endDate;
}
