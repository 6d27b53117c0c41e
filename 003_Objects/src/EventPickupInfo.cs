using System;

/// <summary>
/// Plain serializable record; it needs the parameterless constructor.
/// </summary>
[Serializable]
public class EventPickupInfo
{
	public EventPickupInfo()
	{
	}

	public int prefabId;

	public int positionId;

	public bool isActive;

	/// <summary>The spawn position of the pickup (its positionId).</summary>
	[Newtonsoft.Json.JsonIgnore]
	public int pickupPositionId
	{
		get => positionId;
		set => positionId = value;
	}

	/// <summary>The pickup prefab shown at the position (its prefabId).</summary>
	[Newtonsoft.Json.JsonIgnore]
	public int eventPickupIndex
	{
		get => prefabId;
		set => prefabId = value;
	}
}
