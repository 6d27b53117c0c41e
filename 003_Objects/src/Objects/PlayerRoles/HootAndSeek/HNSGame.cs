using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Objects.PlayerRoles.HootAndSeek
{
    /// <summary>Whether a role's player is alive or dead.</summary>
    public enum RoleStatus
    {
        Alive,
        Dead
    }

    /// <summary>The string tables the localized texts are read from.</summary>
    public enum StringTableType
    {
        General,
        HootAndSeek
    }

    /// <summary>The player's settings: the hand it holds the device in.</summary>
    public static class ConfigData
    {
        public enum EHandType
        {
            left,
            right
        }
    }

    public static class Settings
    {
        public const string HandTypeKey = "HandType";

        /// <summary>The hand the player holds the device in (saved in the player prefs).</summary>
        public static ConfigData.EHandType HandType
        {
            get => (ConfigData.EHandType)PlayerPrefs.GetInt(HandTypeKey, (int)ConfigData.EHandType.left);
            set => PlayerPrefs.SetInt(HandTypeKey, (int)value);
        }
    }

    public static class ScriptManager
    {
        /// <summary>Whether the game is in Turkish.</summary>
        public static bool IsTurkish => Application.systemLanguage == SystemLanguage.Turkish;
    }

    /// <summary>Short waits for the coroutines.</summary>
    public static class M
    {
        public static WaitForSeconds FGUWS(float seconds) => new WaitForSeconds(seconds);
    }

    /// <summary>The seeds the reroll of the hiding objects is drawn from.</summary>
    public static class HnSReroll
    {
        public static int GenerateFakeSeed() => Random.Range(1, int.MaxValue);
    }

    /// <summary>The abilities by index: whether each may be cast on the map.</summary>
    public class AbilityManager
    {
        private readonly Dictionary<int, AbilityData> abilities = new Dictionary<int, AbilityData>();

        public static AbilityManager Instance { get; } = new AbilityManager();

        /// <summary>The ability of that index (a new one, castable, the first time it is asked for).</summary>
        public AbilityData GetAbilityDataByIndex(int index)
        {
            if (!abilities.TryGetValue(index, out var ability))
                abilities[index] = ability = new AbilityData("Ability" + index) { ability = ECanCastSkillInMap.Available };
            return ability;
        }
    }

    /// <summary>The state of the hide-and-seek match: whether it waits for its round.</summary>
    public class HNSMatchState
    {
        public bool IsWaitingForRound = true;
    }

    /// <summary>The hide-and-seek match.</summary>
    public class Manager_HNS
    {
        public static Manager_HNS Instance { get; } = new Manager_HNS();

        public HNSMatchState State { get; } = new HNSMatchState();
    }

    /// <summary>The hide-and-seek game: its state, and the materials of the players' clothes.</summary>
    public class HNSGameManager
    {
        public const string ClothMaterialsPath = "Materials/Clothes/";

        public static HNSGameManager Instance { get; } = new HNSGameManager();

        public HNSMatchState State => Manager_HNS.Instance.State;

        /// <summary>The material of the cloth (a plain one when the cloth has none).</summary>
        public Material GetMaterialForTexture(int clothType) =>
            Resources.Load<Material>(ClothMaterialsPath + clothType) ?? new Material(Shader.Find("Standard"));
    }

    /// <summary>The addresses of the prefabs loaded by address.</summary>
    public static class AddressKey
    {
        public const string ADDRESS_KEY_PREFAB_INGAME_SYSTEM_HUNTED_ARROW = "Prefabs/InGame/System/HuntedArrow";
    }

    /// <summary>Loads prefabs by address and makes them (a bare object with the component when the prefab is missing).</summary>
    public class ResourceLoadManager
    {
        public static ResourceLoadManager Instance { get; } = new ResourceLoadManager();

        public T Instantiate<T>(string address) where T : Component
        {
            var prefab = Resources.Load<T>(address);
            return prefab != null ? Object.Instantiate(prefab) : new GameObject(typeof(T).Name).AddComponent<T>();
        }
    }

    /// <summary>The arrow that points at the hunted player (the one with the id given), or at the transform given.</summary>
    public class HuntedArrow : MonoBehaviour
    {
        public EPlayerID Target { get; private set; }
        public Transform TargetTransform { get; private set; }

        public void Init(EPlayerID target, Transform targetTransform = null)
        {
            Target = target;
            TargetTransform = targetTransform;
        }

        private void LateUpdate()
        {
            var player = PlayableEntity.Instance;
            if (player == null || TargetTransform == null) return;
            Vector3 direction = TargetTransform.position - player.transform.position;
            transform.position = player.transform.position + direction.normalized;
            transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);
        }
    }

    /// <summary>The match's entities by their network actor.</summary>
    public static class RGame
    {
        public static bool TryGetEntityByActorId(int actorId, out EntityControllerBase entity)
        {
            entity = PlayableEntity.PlayableEntities.Values.FirstOrDefault(e => e != null && e.PhotonView != null && e.PhotonView.OwnerActorNr == actorId);
            return entity != null;
        }
    }

    /// <summary>A cell of the map's grid.</summary>
    public class Cell
    {
        public readonly Vector2Int position;

        public Cell(Vector2Int position) => this.position = position;

        public Vector2Int Convert() => position;
    }

    /// <summary>The map's grid: one cell a unit.</summary>
    public static class GridHelper
    {
        public static Vector2Int GetClosestGridPosition(Vector2 position) => new Vector2Int(Mathf.RoundToInt(position.x), Mathf.RoundToInt(position.y));

        public static Cell GetCell(Vector2Int position) => new Cell(position);
    }

    public static class GridVectorExtensions
    {
        public static Vector2 Convert(this Vector2Int position) => new Vector2(position.x, position.y);

        public static Vector3 Convert(this Vector2 position) => new Vector3(position.x, position.y, 0f);
    }

    /// <summary>The disruptions put on the local player's abilities, each until its time is up.</summary>
    public class Manager_DisruptionInspections
    {
        private readonly Dictionary<EAbilityDisruptions, float> ends = new Dictionary<EAbilityDisruptions, float>();

        public static Manager_DisruptionInspections Instance { get; } = new Manager_DisruptionInspections();

        public void SetAbilityDisruption(EAbilityDisruptions disruption, float seconds) => ends[disruption] = Time.time + seconds;

        /// <summary>Whether a disruption holds the abilities now.</summary>
        public bool IsDisrupted => ends.Values.Any(end => Time.time < end);
    }

    /// <summary>A player of the hide-and-seek match, and its state while it plays.</summary>
    public class Player
    {
        public class PlayerState
        {
            public bool IsAlive;
        }

        /// <summary>The player's state; null while it is not in play.</summary>
        public PlayerState State;
    }

    /// <summary>The map's rooms as the hide-and-seek roles see them.</summary>
    public static class MapRooms
    {
        /// <summary>Whether the room of that id has its power off.</summary>
        public static bool IsRoomInPowerOffRooms(string roomId)
        {
            var room = Objects.UI.MapRoom.Get(roomId);
            return room != null && room.CurrentPowerIssue != Objects.UI.LightingSystemCategory.NO_POWER_EVENT;
        }
    }
}
