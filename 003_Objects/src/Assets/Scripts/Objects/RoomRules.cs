/*
 * Serializable room adjacency data: each entry names a room and the rooms connected to it, plus a
 * hidden current-room string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Objects;

[System.Serializable]
public class RoomRules
{
	public List<ConnectedRoom> rooms;

	[HideInInspector]
	public string currentConnectedRoom;
}

[System.Serializable]
public class ConnectedRoom
{
	public string roomName;
	public string[] connectedRooms;
}
