using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using Objects;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// Which game content is loaded: the kind of game (classic, backrooms), its level manager, and
    /// the prefabs it registers by name.
    /// </summary>
    public class ContentDataManager : MonoBehaviour
    {
        public enum EGameContent
        {
            Classic,
            Backrooms,
            EXTrBackrooms
        }

        public static ContentDataManager Instance { get; private set; }

        public static EGameContent CurrentContent = EGameContent.Classic;

        [SerializeField] private LevelManager levelManager;
        [SerializeField] private List<GameObject> prefabs = new List<GameObject>();

        private void Awake() => Instance = this;

        public static bool IsClassicGame() => CurrentContent == EGameContent.Classic;
        public static bool IsBackroomsGame() => CurrentContent == EGameContent.Backrooms;
        public static bool IsEXTrBackroomsGame() => CurrentContent == EGameContent.EXTrBackrooms;

        public LevelManager GetLevelManager() => levelManager != null ? levelManager : levelManager = FindObjectOfType<LevelManager>();

        /// <summary>
        /// The registered prefab with the given name, or null.
        /// </summary>
        public GameObject GetPrefab(string prefabName) => prefabs.Find(p => p != null && p.name == prefabName);
    }

    /// <summary>
    /// Base of a level's manager: the shop level coroutines that hand out unlockables while it runs.
    /// </summary>
    public partial class LevelManager : MonoBehaviour
    {
        public List<ShopLevelCoroutine> shopLevelCoroutines = new List<ShopLevelCoroutine>();

        /// <summary>A room's level gate: the level a player needs to join it.</summary>
        public static int GetLevelGateByLevel(int level) => level;

        /// <summary>Where each player of the room stands, by the actor number that owns its entity.</summary>
        public static Dictionary<int, Vector2> PositionOfAllPlayers
        {
            get
            {
                var positions = new Dictionary<int, Vector2>();
                foreach (PlayableEntity entity in PlayableEntity.PlayableEntities.Values)
                    if (entity is PlayerController && entity.PhotonView != null)
                        positions[entity.PhotonView.OwnerActorNr] = entity.transform.position;
                return positions;
            }
        }
    }

    public class ShopLevelCoroutine
    {
        public Unlockable Unlockable;
    }

    /// <summary>
    /// The game's logic while a match runs: the selected map screen, tutorial flag, the sound
    /// device and the roles handed out per dimension and room.
    /// </summary>
    public class GameLogicManager : MonoBehaviour
    {
        [System.Flags]
        public enum RiddleState
        {
            None = 0,
            Victory100 = 1,
            Victory101 = 2
        }

        public class MapSelectionObject
        {
            public int flag;
            public RiddleState riddleState;
        }

        public static GameLogicManager Instance { get; protected set; }

        public MapSelectionObject CurrentMapSelectionObject = new MapSelectionObject();
        public bool InTutorial;
        public SoundDevice Device;
        public int SfxTypeTasks;

        /// <summary>
        /// Rooms each dimension's roles were handed out in.
        /// </summary>
        public readonly Dictionary<EMapDimension, HashSet<string>> dimensionRoles = new Dictionary<EMapDimension, HashSet<string>>();

        protected virtual void Awake() => Instance = this;

        public virtual void AssignDimensionRolesInRoom(EMapDimension dimension, string room)
        {
            if (!dimensionRoles.TryGetValue(dimension, out var rooms))
                dimensionRoles[dimension] = rooms = new HashSet<string>();
            rooms.Add(room);
        }
    }

    /// <summary>
    /// Plays the game's background sounds; tells whether any sound of a task type is playing.
    /// </summary>
    public class SoundDevice : MonoBehaviour
    {
        public bool DisableAllSfxRespectively;
        public readonly HashSet<int> playingSfxTypes = new HashSet<int>();

        public bool IsAnySfxTypeTasksBgmPlaying(int sfxType) => playingSfxTypes.Contains(sfxType);
    }

    public static class WInGameLevelDefinitions
    {
        public const int MISSIONS_SCREEN = 2;
    }

    /// <summary>
    /// The camera's movement state; closing returns to normal when the watched entity moves.
    /// </summary>
    public class CameraManager : MonoBehaviour
    {
        public enum MovementState
        {
            Normal,
            Opening,
            Closing
        }

        public static CameraManager Instance { get; private set; }

        public MovementState CurrentState { get; private set; } = MovementState.Normal;

        private void Awake() => Instance = this;

        public void SetCameraState(MovementState state) => CurrentState = state;
    }

    public static class MissionsData
    {
        public const string SPIRIT_CUBE_MISSION_TYPE = "SpiritCube";
    }

    public static class MissionsDefinitions
    {
        public enum EMission_Definitions
        {
            Default,
            Special
        }

        public enum EMissionKillingTransportation
        {
            None,
            Vent
        }
    }

    public class MissionInfo
    {
        public string type = string.Empty;
        public MissionsDefinitions.EMission_Definitions E_Missions_Definitions;
        public MissionsDefinitions.EMissionKillingTransportation currentKillingTransportation;
    }

    public class MissionsManager : MonoBehaviour
    {
        public MissionInfo CurrentMissionInfo = new MissionInfo();
    }

    public static class MentorsDefinitions
    {
        public enum EMentors
        {
            None,
            Fox05
        }
    }

    /// <summary>
    /// Tutorial mentors: which are running now.
    /// </summary>
    public class MentorsManager : MonoBehaviour
    {
        public static MentorsManager Instance { get; private set; }

        public readonly HashSet<MentorsDefinitions.EMentors> runningMentors = new HashSet<MentorsDefinitions.EMentors>();

        private void Awake() => Instance = this;

        public bool IsMentorRunning(MentorsDefinitions.EMentors mentor) => runningMentors.Contains(mentor);
    }

    /// <summary>
    /// The map's rooms by name, and the rooms the police station teleports link.
    /// </summary>
    public class RoomsManager : MonoBehaviour
    {
        public static RoomsManager Instance { get; private set; }

        public List<RoomObject> rooms = new List<RoomObject>();
        public List<string> PoliceStationTeleport = new List<string>();

        private void Awake() => Instance = this;

        public bool TryGetRoomByName(string roomName, out RoomObject room)
        {
            room = rooms.Find(r => r != null && r.Name == roomName);
            return room != null;
        }
    }

    public class RoomObject : MonoBehaviour
    {
        public GameObject roomPuzzleDoor;
        public GameObject PasswordWall;

        public string Name => name;
    }

    public static class SabotagesManager
    {
        /// <summary>
        /// Emotions shown by sabotages, cleared once a sabotage kills.
        /// </summary>
        public static readonly HashSet<string> sabotageEmotions = new HashSet<string>();

        public static void ClearEmotionAfterSabotages() => sabotageEmotions.Clear();
    }

    public static class SpawnerManager
    {
        /// <summary>
        /// Spawns waiting to run, with the object that runs each.
        /// </summary>
        public static readonly List<KeyValuePair<MonoBehaviour, Coroutine>> delayedSpawnerCoroutines = new List<KeyValuePair<MonoBehaviour, Coroutine>>();

        public static void AbortDelayedSpawnerCoroutines()
        {
            foreach (var pair in delayedSpawnerCoroutines)
                if (pair.Key != null && pair.Value != null)
                    pair.Key.StopCoroutine(pair.Value);
            delayedSpawnerCoroutines.Clear();
        }
    }

    public partial class AchievementsManager : MonoBehaviour
    {
        public enum ProAchievementOption
        {
            PlayerGotKilled
        }

        public static AchievementsManager Instance { get; private set; }

        public readonly Dictionary<int, int> m_AchievementProOptionValueDictionary = new Dictionary<int, int> { { (int)ProAchievementOption.PlayerGotKilled, 0 } };

        private void Awake() => Instance = this;
    }

    public class PlayerPrefsManager : MonoBehaviour
    {
        public static PlayerPrefsManager Instance { get; private set; }

        private void Awake() => Instance = this;

        /// <summary>
        /// Saves the worn cosmetics as the player's preference.
        /// </summary>
        public void ApplyPlayerPreferences(CosmeticsData cosmetics)
        {
            PlayerPrefs.SetString("cosmetics", JsonUtility.ToJson(cosmetics));
            PlayerPrefs.Save();
        }
    }

    public partial class NetworkingManager : MonoBehaviour
    {
        public static NetworkingManager Instance { get; private set; }

        public bool IsNetworkDisconnected => !Photon.Pun.PhotonNetwork.IsConnected;

        private void Awake() => Instance = this;
    }

    public partial class GameplayManager : MonoBehaviour
    {
        public static GameplayManager Instance { get; private set; }

        /// <summary>
        /// 0 and 1 keep the proximity highlight on; 2 and up turn it off.
        /// </summary>
        public int HighlightPlayers;

        private void Awake() => Instance = this;
    }

    /// <summary>
    /// The HUD: the map dimension shown and the map interface.
    /// </summary>
    public partial class UIManager : MonoBehaviour
    {
        public class DimensionController
        {
            public EMapDimension MapDimension = EMapDimension.Default;
        }

        public static UIManager Instance { get; private set; }

        public class MapInterface : MonoBehaviour
        {
            public bool IsActive() => gameObject.activeInHierarchy;
        }

        public DimensionController MapDimensionController = new DimensionController();
        public MapInterface MapInterfaceUI;

        private void Awake() => Instance = this;
    }

    public static class MiscellaneousDefinitions
    {
        public static readonly Vector2 MODEL_OFFSET = new Vector2(0f, -0.85f);
    }

    /// <summary>
    /// Network cosmetics of the players in the room, by user id.
    /// </summary>
    public static class TCPManager
    {
        public class PlayerCosmetic
        {
            public byte IsPet;
            public bool IsEquip;
            public string CostumeId;
            public int CurrencyType;
        }

        public static readonly Dictionary<string, List<PlayerCosmetic>> playerCosmetics = new Dictionary<string, List<PlayerCosmetic>>();

        public static List<PlayerCosmetic> GetSpecificPlayerCosmeticList(string userId)
        {
            return userId != null && playerCosmetics.TryGetValue(userId, out var cosmetics) ? cosmetics : null;
        }
    }
}
