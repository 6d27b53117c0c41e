using System;
using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Objects.UI
{
    /// <summary>
    /// A room of the map a player can stand in: its id, where it lies (a room inside another has the
    /// outer one's location as the start of its own), whether it has a portal, and its audio.
    /// Rooms register by id, so a player's current room name finds its room.
    /// </summary>
    public partial class MapRoom : MonoBehaviour
    {
        private static readonly Dictionary<string, MapRoom> rooms = new Dictionary<string, MapRoom>();

        public string roomEnum;
        public string location;
        public int hasPortal;
        public RoomAdvanced roomAdvanced = new RoomAdvanced();
        /// <summary>The arrow that points the game host's room out on the map.</summary>
        public SpriteRenderer arrow;
        /// <summary>The map dimension the room lies in, and the points a route between dimensions passes.</summary>
        public EMapDimension dimension;
        public Vector2[] waypoints = new Vector2[0];
        public RoomColours Color;

        /// <summary>The entities standing in this room now.</summary>
        public IEnumerable<PlayableEntity> PlayersInRoom => PlayerController.PlayerControllers.Values.Where(p => p.Room() == this);

        public static IEnumerable<MapRoom> All => rooms.Values;

        private void Awake() => rooms[roomEnum] = this;
        private void OnDestroy() { if (rooms.TryGetValue(roomEnum, out var room) && room == this) rooms.Remove(roomEnum); }

        public static MapRoom Get(string roomId) => roomId != null && rooms.TryGetValue(roomId, out var room) ? room : null;

        /// <summary>The first room of the dimension, or null when it has none.</summary>
        public static MapRoom Find(EMapDimension roomDimension)
        {
            foreach (MapRoom room in rooms.Values)
                if (room.dimension == roomDimension) return room;
            return null;
        }

        /// <summary>The waypoint of the dimension's rooms nearest to the position; zero when they have none.</summary>
        public Vector2 GetNearestWaypoint(Vector2 position, EMapDimension roomDimension)
        {
            Vector2 nearest = Vector2.zero;
            float nearestDistance = float.MaxValue;
            foreach (MapRoom room in rooms.Values)
            {
                if (room.dimension != roomDimension) continue;
                foreach (Vector2 waypoint in room.waypoints)
                {
                    float distance = (waypoint - position).sqrMagnitude;
                    if (distance < nearestDistance) { nearestDistance = distance; nearest = waypoint; }
                }
            }
            return nearest;
        }

        /// <summary>The id with its underscores as spaces: "Engine_Room" is "Engine Room".</summary>
        public string RoomNameFormatted() => roomEnum?.Replace('_', ' ');
    }

    /// <summary>How a room sounds: reverb and spatial blend for voices in the same room and in others.</summary>
    [Serializable]
    public class RoomAdvanced
    {
        public AudioSettings audioSettings = new AudioSettings();

        [Serializable]
        public class AudioSettings
        {
            public float SameRoomZoneMix = 1f;
            public float GenericRoomZoneMix;
            public float SameRoomSpatialBlend;
            public float GenericRoomSpatialBlend = 1f;
        }
    }
}
