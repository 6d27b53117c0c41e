using System.Collections.Generic;
using UnityEngine;

namespace Handlers.Maps
{
    /// <summary>A room of the map: its area (its 2D colliders), the rooms it opens on, and whether the locusts swarm there.</summary>
    public class VirtualRoom : MonoBehaviour
    {
        public List<VirtualRoom> connectedRooms = new List<VirtualRoom>();

        public bool isLocustRoom;

        /// <summary>Whether the point lies in the room.</summary>
        public bool Contains(Vector3 point)
        {
            foreach (Collider2D area in GetComponentsInChildren<Collider2D>())
                if (area.OverlapPoint(point))
                    return true;
            return false;
        }
    }

    /// <summary>The map's ambiance: the locusts' cooldown (-1: the sabotage's own).</summary>
    public static class AmbianceManager
    {
        public static float locustCooldown = -1f;
    }

    /// <summary>The map's rooms, by name.</summary>
    public class MapRoomsHandler : Singleton<MapRoomsHandler>
    {
        /// <summary>Whether the map has a room of that name.</summary>
        public bool GetCemeteryMapsByName(string roomName)
        {
            foreach (VirtualRoom room in FindObjectsOfType<VirtualRoom>())
                if (room.name == roomName)
                    return true;
            return false;
        }
    }

    /// <summary>Where the local player is.</summary>
    public class RoomChecker : Singleton<RoomChecker>
    {
        /// <summary>The room the local player stands in (null when none).</summary>
        public VirtualRoom CurrentLocation => NewMain.localPlayer != null ? NewMain.localPlayer.virtualRoom : null;
    }
}
