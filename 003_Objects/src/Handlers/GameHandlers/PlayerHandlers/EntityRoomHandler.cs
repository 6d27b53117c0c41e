using System;
using System.Collections.Generic;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// One room's area on the map: its name, tags and sliding panel. The static part tracks the room
    /// the local entity stands in and whether it is inside a vent.
    /// </summary>
    public class EntityRoomHandler : MonoBehaviour
    {
        public static bool isLocalPlayerInVent;
        public static string currentEntityLocationRoom = string.Empty;

        public string currentRoomName;
        public List<string> tags = new List<string>();
        public SlidingPanel slidingPanel;
        public ImagePreviewPanelEntity imagePreviewPanelEntity = new ImagePreviewPanelEntity();

        public bool HasTag(string tag) => tags.Contains(tag);

        public bool Contains(Vector2 position)
        {
            var area = GetComponent<Collider2D>();
            return area != null && area.OverlapPoint(position);
        }

        /// <summary>
        /// Moves the entity into the room whose area holds the position; the local entity's room
        /// is also remembered here.
        /// </summary>
        public static void EntityRoomEventHandler(PlayableEntity entity, Vector2 position)
        {
            foreach (var room in FindObjectsOfType<EntityRoomHandler>())
            {
                if (room.Contains(position) == false)
                    continue;

                entity.ChangeCurrentRoom(room.currentRoomName);

                if (entity.IsLocal)
                    currentEntityLocationRoom = room.currentRoomName;
                return;
            }
        }
    }

    /// <summary>
    /// Rooms that only show in one map dimension turn on when the local entity warps there.
    /// </summary>
    public class EntityRoomHandlerSpecialized : EntityRoomHandler
    {
        public EMapDimension dimension;

        public static void OnWarpRoomUpdate(EMapDimension newDimension, bool isLocal)
        {
            if (isLocal == false)
                return;

            foreach (var room in FindObjectsOfType<EntityRoomHandlerSpecialized>(true))
                room.gameObject.SetActive(room.dimension == newDimension);
        }
    }

    /// <summary>
    /// The colour loop played on a room's preview panel.
    /// </summary>
    [Serializable]
    public class ImagePreviewPanelEntity
    {
        public bool isInAnimation;
        public int loopIndex;
        public Color loopColor = Color.white;

        public void ChangeColorLoopProperty(Color color) => loopColor = color;
    }

    public class SlidingPanel : MonoBehaviour
    {
    }

    /// <summary>
    /// Room lights; the idle time of the light cycle is shortened while the local entity vents.
    /// </summary>
    public class RoomLightingHandler : MonoBehaviour
    {
        public static float currentLightCycleIdleTime = 1f;
    }

    /// <summary>
    /// Which rooms see into which: entities in connected rooms may interact.
    /// </summary>
    public class RoomLightingHandlerSpecialized : RoomLightingHandler
    {
        public static bool ShouldAdjust;
        public static readonly Dictionary<string, List<string>> roomPossibilities = new Dictionary<string, List<string>>();
        public static readonly Dictionary<string, string> playerLocations = new Dictionary<string, string>();

        public static void AssignedPlayerInLocation(PlayableEntity entity, string room)
        {
            playerLocations[entity.UserID ?? string.Empty] = room;
            ShouldAdjust = true;
        }
    }

    /// <summary>
    /// The list of ghosts each player sees, by user id.
    /// </summary>
    public class GhostPlayerListHandler : MonoBehaviour
    {
        public static GhostPlayerListHandler Instance { get; private set; }

        public readonly Dictionary<string, List<PlayableEntity>> ghostDictionary = new Dictionary<string, List<PlayableEntity>>();
        public readonly Dictionary<string, string> ghostRooms = new Dictionary<string, string>();

        private void Awake() => Instance = this;

        public void ChangeRoom(PlayableEntity entity, string room) => ghostRooms[entity.UserID ?? string.Empty] = room;
    }

    /// <summary>
    /// The in-game player list: one item per user id, the counts of players and of the dead, and
    /// the room each player was last seen in.
    /// </summary>
    public class PlayerListController : MonoBehaviour
    {
        public readonly Dictionary<string, GameObject> itemListObjects = new Dictionary<string, GameObject>();
        public readonly Dictionary<string, string> playerRooms = new Dictionary<string, string>();

        public PlayerController LocalPlayerController => PlayableEntity.Instance as PlayerController;
        public int NumOfPlayers => PlayerController.PlayerControllers.Count;
        public int DeadPlayersCount => PlayableEntity.deadPlayersCount;
        public bool InVents { get; private set; }

        public void Vents() => InVents = true;
        public void ExitVents() => InVents = false;

        public void ChangeRoom(PlayableEntity entity, string room) => playerRooms[entity.UserID ?? string.Empty] = room;
    }

    public class SpectatorListController : MonoBehaviour
    {
        public readonly List<string> spectators = new List<string>();

        public int NumOfSpectators => spectators.Count;
    }

    /// <summary>
    /// Arrows pointing at entities; an arrow is kept per entity for its current room.
    /// </summary>
    public class LocalArrowHandler : MonoBehaviour
    {
        public static bool candidateToAPlayerHasDiedSet;

        public readonly Dictionary<string, string> arrowRooms = new Dictionary<string, string>();

        public void ChangeRoom(PlayableEntity entity, string room) => arrowRooms[entity.UserID ?? string.Empty] = room;
    }

    public static class MinimapIconHandler
    {
        public static event Action OnVentFade;

        public static void onVentFadeMinimapCallback() => OnVentFade?.Invoke();
    }

    /// <summary>
    /// How far a passageway is revealed: entities in it raise the alpha, leaving lowers it.
    /// </summary>
    public class PassagewayStateHandler : MonoBehaviour
    {
        public float Alpha { get; private set; }
        public float fadeSpeed = 2f;

        public void DefaultProceed(PlayableEntity entity) => Alpha = Mathf.Min(1f, Alpha + fadeSpeed * Time.deltaTime);
        public void DefaultHalt(PlayableEntity entity) => Alpha = Mathf.Max(0f, Alpha - fadeSpeed * Time.deltaTime);
    }

    /// <summary>
    /// The colliders that confine players on the current map, and the areas where falling or
    /// drifting off kills.
    /// </summary>
    public class MapConfineHandler : MonoBehaviour
    {
        [Serializable]
        public class ColliderGroupObject
        {
            public Collider2D fallOfBridge;
            public Collider2D space;
        }

        public static ColliderGroupObject currentPlayerColliderGroupObject;

        public ColliderGroupObject colliderGroup;

        private void OnEnable() => currentPlayerColliderGroupObject = colliderGroup;
    }

    /// <summary>
    /// A platform that carries the main player.
    /// </summary>
    public class MovingPlatformHandler : MonoBehaviour
    {
        public static EntityReference mainPlayerTransportedByPlatformPointer;
    }

    /// <summary>
    /// Monitor tiles that carry entities between rooms; watching a monitor breaks when its watcher
    /// is carried off.
    /// </summary>
    public class MonitorHandler : MonoBehaviour
    {
        public static readonly HashSet<PlayableEntity> transportedEntities = new HashSet<PlayableEntity>();
        public static readonly HashSet<PlayableEntity> watchers = new HashSet<PlayableEntity>();

        public static bool IsPlayerTransportedByTile(PlayableEntity entity) => transportedEntities.Contains(entity);

        public static void BreakMonitorWatchOnTransport(PlayableEntity entity) => watchers.Remove(entity);
    }
}
