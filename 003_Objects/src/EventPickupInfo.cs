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
}
