using System;
using System.Collections.Generic;
using System.Linq;
using Managers;
using Objects.PlayerRoles;
using Photon.Pun;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The classic level: how names, name colours and roles are shown over entities, and the
    /// puzzle room of the first player.
    /// </summary>
    public class Classic : LevelManager
    {
        public enum NameColorCriteria
        {
            Default,
            PerceivedDeath,
            PerceivedKill,
            DownedPlayers,
            HidePlayerColors
        }

        public enum RoleCriteria
        {
            Default,
            AlwaysShowRoles,
            XRayAndDeadPlayerRoles
        }

        public static Classic instance;
        public static bool alwaysShowPlayerNameColors;

        public NameColorCriteria DisplayNameColorCriteria = NameColorCriteria.Default;
        public RoleCriteria DisplayRoleCriteria = RoleCriteria.Default;
        public GameObject puzzleRoomPlayer1;

        private void Awake() => instance = this;

        public static GameObject GetPuzzleRoomPlayer1() => instance != null ? instance.puzzleRoomPlayer1 : null;
    }

    /// <summary>
    /// The game logic of the classic level.
    /// </summary>
    public class ClassicController : GameLogicManager
    {
    }

    /// <summary>
    /// The entity that runs the match for the host; it can interact with every room.
    /// </summary>
    public abstract class GameManagementController : PlayableEntity
    {
    }

    /// <summary>
    /// An entity that only watches the match.
    /// </summary>
    public abstract class SpectatorController : PlayableEntity
    {
    }

    /// <summary>
    /// A role's active ability; deactivating it ends its effect.
    /// </summary>
    public class RoleAbility
    {
        public bool IsActive { get; private set; }

        public void ActivateAbility() => IsActive = true;
        public void DeactivateAbility() => IsActive = false;
    }

    /// <summary>
    /// Roles that can be revealed to other players.
    /// </summary>
    public abstract class RevealableRoleController : GGDRole
    {
        public bool IsRevealed { get; set; }
        public RoleAbility Ability { get; } = new RoleAbility();
    }

    public abstract class AlienController : RevealableRoleController
    {
    }

    public abstract class ScientistController : RevealableRoleController
    {
        public bool SeeInvisible { get; set; }
    }

    public abstract class UnspeakableController : RevealableRoleController
    {
    }

    public abstract class ClassRegularoleController : RevealableRoleController
    {
    }

    public enum ETaskType
    {
        Default,
        TaskStation,
        TimedShort,
        FinishShipTasks,
        Special,
        SpecialObject,
        WaitForBodyDispose
    }

    /// <summary>
    /// A task on the map: whether it is done and which entity stands near it.
    /// </summary>
    public partial class TaskHandler : MonoBehaviour
    {
        public ETaskType taskType;
        public bool showPlayerNameIcon = true;

        public bool TaskCompleted { get; set; }
        public PlayableEntity CurrentEntityNearby { get; set; }

        public bool IsPlayerNameIconDisplayed() => showPlayerNameIcon && TaskCompleted == false;
    }

    public class TaskManager : MonoBehaviour
    {
        public List<TaskHandler> tasks = new List<TaskHandler>();

        public List<TaskHandler> GetTasks(ETaskType type) => tasks.Where(t => t != null && t.taskType == type).ToList();
    }

    /// <summary>
    /// The match clock.
    /// </summary>
    public partial class GameTimer : MonoBehaviour
    {
        private float startTime;

        public int CurrentTimeInSeconds => Mathf.FloorToInt(Time.time - startTime);

        private void OnEnable() => startTime = Time.time;
    }

    public class Glitch
    {
        public readonly HashSet<PlayableEntity> glitchedPlayers = new HashSet<PlayableEntity>();
    }

    /// <summary>
    /// The after-hours glitch frees a player who dies.
    /// </summary>
    public class AfterHoursGlitch : Glitch
    {
        public void RefreshAndUnglitchPlayers(PlayableEntity entity)
        {
            glitchedPlayers.RemoveWhere(p => p == null || p == entity);
        }
    }

    public class GlitchManager : MonoBehaviour
    {
        public List<Glitch> glitchList = new List<Glitch>();
    }

    /// <summary>
    /// The meltdown sabotage: players it kills are melted and counted once.
    /// </summary>
    public class MeltdownMinigame : MonoBehaviour
    {
        public static EntityReference deadPlayerPointer;

        public void MeltPlayer(PlayableEntity entity) => Banoffee.melted.Add(entity);
    }

    /// <summary>
    /// The players the meltdown has melted.
    /// </summary>
    public static class Banoffee
    {
        public static readonly HashSet<PlayableEntity> melted = new HashSet<PlayableEntity>();

        public static PlayableEntity IsIn(PlayableEntity entity) => melted.Contains(entity) ? entity : null;
    }

    public class MonitorGMController : MonoBehaviour
    {
    }

    /// <summary>
    /// The entity the camera and the HUD follow.
    /// </summary>
    public partial class EntityManager
    {
        public static PlayableEntity FocusedEntity { get; private set; }

        public static void FocusEntity(PlayableEntity entity) => FocusedEntity = entity;
    }

    /// <summary>
    /// Entity lookups by user id and Photon actor number.
    /// </summary>
    public static partial class EntityHandler
    {
        public static string GetUserIdFromPhotonActorNumber(int actorNumber)
        {
            var player = PhotonNetwork.CurrentRoom?.GetPlayer(actorNumber);
            return player?.UserId;
        }

        public static EntityReference FindPlayer(string userId)
        {
            return PlayableEntity.TryGetEntity(userId, out PlayableEntity entity) ? new EntityReference(entity) : new EntityReference(null);
        }
    }

    /// <summary>
    /// Prefabs the entities take from the reference database.
    /// </summary>
    public class EntityReferenceDatabaseManager : MonoBehaviour
    {
        [Serializable]
        public class EntityReferenceDatabase
        {
            public GameObject playerNamePrefab;

            public GameObject GetPlayerNamePrefab() => playerNamePrefab;
        }

        public EntityReferenceDatabase Database = new EntityReferenceDatabase();
    }

    /// <summary>
    /// Full-screen camera filters.
    /// </summary>
    public static class Shaders
    {
        public enum Filters
        {
            BSNoFace
        }

        public class Filter
        {
            public bool enabled;
        }

        private static readonly Dictionary<Filters, Filter> filters = new Dictionary<Filters, Filter>();

        public static Filter GetFilter(Filters filter)
        {
            if (!filters.TryGetValue(filter, out var value))
                filters[filter] = value = new Filter();
            return value;
        }
    }

    /// <summary>
    /// Casts that fill a shared buffer instead of allocating.
    /// </summary>
    public static class RayTracing
    {
        public static readonly RaycastHit2D[] g_Buffer = new RaycastHit2D[16];

        public static int CircleCastNonAlloc(Vector2 origin, float radius, Vector2 direction, float distance, LayerMask excludeLayers)
        {
            var hits = Physics2D.CircleCastAll(origin, radius, direction.normalized, distance, ~excludeLayers.value);
            int count = Mathf.Min(hits.Length, g_Buffer.Length);
            Array.Copy(hits, g_Buffer, count);
            return count;
        }
    }

    /// <summary>
    /// Named map nodes: a node's room and position.
    /// </summary>
    public static class Node
    {
        public static readonly Dictionary<string, Tuple<string, Vector2>> nodes = new Dictionary<string, Tuple<string, Vector2>>();

        public static Tuple<string, Vector2> Read(string key) => nodes.TryGetValue(key, out var node) ? node : null;
    }

    public static partial class Constants
    {
        public const float TILE_SIZE = 1f;

        /// <summary>
        /// The ship's walls and the objects on it.
        /// </summary>
        public static int ShipAndObjectsMask => LayerMask.GetMask("Ship", "Objects");

        public static int GetNumOfPlayerInLobby() => PhotonNetwork.CurrentRoom?.PlayerCount ?? PlayerController.PlayerControllers.Count;
    }

    /// <summary>
    /// The game manager of a networked match.
    /// </summary>
    public class Multiplayer : Managers.GameManagers.GameManager
    {
    }

    public static class EmoteAnimation
    {
        public enum EEmoteType
        {
            None = 0,
            TaskIcon = 100
        }
    }

    /// <summary>
    /// Pro version data: the unlockables each playable role may wear. Nothing is owned unless the
    /// pro version was bought.
    /// </summary>
    public static class BaseProVersionManager
    {
        public static bool EnableBuildForProVersion;
        public static ProVersion proVersion;

        public class UnlockableData
        {
            public string id;
            public List<Objects.UnlockableInfo> linkedUnlockables = new List<Objects.UnlockableInfo>();
        }

        public class PlayableObject
        {
            public string playableName;
            public List<UnlockableData> unlockables = new List<UnlockableData>();
        }

        public class PlayableUnlockable
        {
            public List<PlayableObject> playableObjects = new List<PlayableObject>();
        }

        public class ProVersion
        {
            public List<PlayableUnlockable> RawPlayableUnlockables = new List<PlayableUnlockable>();
            public HashSet<string> equippedOptions = new HashSet<string>();

            public bool HasEquippedOptions() => equippedOptions.Count > 0;
        }
    }

    /// <summary>
    /// Listeners of game events by type.
    /// </summary>
    public static class EventsManager
    {
        public enum EventType
        {
            TOGGLE_HIGHLIGHT
        }

        private static readonly Dictionary<EventType, Action<bool>> listeners = new Dictionary<EventType, Action<bool>>();

        public static void StopListenerForEvent(EventType type, Action<bool> listener)
        {
            if (listeners.TryGetValue(type, out var current))
                listeners[type] = current - listener;
        }
    }
}

namespace Utilities
{
    public static class Helpers
    {
        public static Vector2 FacingDirectionToVector(Handlers.GameHandlers.PlayerHandlers.PlayableEntity.FacingDirection direction)
        {
            switch (direction)
            {
                case Handlers.GameHandlers.PlayerHandlers.PlayableEntity.FacingDirection.Up: return Vector2.up;
                case Handlers.GameHandlers.PlayerHandlers.PlayableEntity.FacingDirection.UpLeft: return new Vector2(-1f, 1f).normalized;
                case Handlers.GameHandlers.PlayerHandlers.PlayableEntity.FacingDirection.UpRight: return new Vector2(1f, 1f).normalized;
                case Handlers.GameHandlers.PlayerHandlers.PlayableEntity.FacingDirection.Down: return Vector2.down;
                case Handlers.GameHandlers.PlayerHandlers.PlayableEntity.FacingDirection.DownLeft: return new Vector2(-1f, -1f).normalized;
                case Handlers.GameHandlers.PlayerHandlers.PlayableEntity.FacingDirection.DownRight: return new Vector2(1f, -1f).normalized;
                case Handlers.GameHandlers.PlayerHandlers.PlayableEntity.FacingDirection.Left: return Vector2.left;
                case Handlers.GameHandlers.PlayerHandlers.PlayableEntity.FacingDirection.Right: return Vector2.right;
                default: return Vector2.zero;
            }
        }
    }
}
