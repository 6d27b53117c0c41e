/*
 * Serializable pair of a door's integer id and its room name.
 */
using System;

[Serializable]
public class DoorInfo
{
	public DoorInfo()
	{
	}

	public int doorId;

	public string roomName;
}
