using System.Collections;
using System.Collections.Generic;
using Handlers.MenuSceneHandlers;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// Ids for players who have none (offline or hidden behind the streamer alias).
    /// </summary>
    public static class IdGenerator
    {
        public const string DEFAULT_OFFLINE_PREFIX = "Player";

        public static string GenerateDefaultOfflineId() => DEFAULT_OFFLINE_PREFIX + Random.Range(1000, 10000);
    }

    /// <summary>
    /// A scene-wide object that runs coroutines which must outlive the object that started them.
    /// </summary>
    public class StaticCoroutine : MonoBehaviour
    {
        private static StaticCoroutine _instance;

        public static StaticCoroutine instance
        {
            get
            {
                if (_instance == null)
                    _instance = new GameObject(nameof(StaticCoroutine)).AddComponent<StaticCoroutine>();
                return _instance;
            }
        }
    }

    /// <summary>
    /// Every spawned player object of the match.
    /// </summary>
    public class SpawnedPlayerCollection : MonoBehaviour
    {
        public static SpawnedPlayerCollection Instance { get; private set; }

        private readonly List<SpawnedPlayerHandler> collection = new List<SpawnedPlayerHandler>();

        private void Awake() => Instance = this;

        public void Add(SpawnedPlayerHandler player)
        {
            if (!collection.Contains(player))
                collection.Add(player);
        }

        public void Remove(SpawnedPlayerHandler player) => collection.Remove(player);

        public IEnumerable<SpawnedPlayerHandler> GetCollection() => collection;
    }

    /// <summary>
    /// Colours of the circle drawn around a player.
    /// </summary>
    public static class AlertArrowColorTypeExt
    {
        public static readonly Color SerialKillerColor = new Color(0.6f, 0f, 0.8f);
        public static readonly Color MurderColor = Color.red;
        public static readonly Color HighlightColor = Color.yellow;
    }

    /// <summary>
    /// Draws a coloured circle around players, one per player.
    /// </summary>
    public class CirclePlayerHandler : MonoBehaviour
    {
        public static CirclePlayerHandler Instance { get; private set; }

        public readonly Dictionary<SpawnedPlayerHandler, Color> circledPlayers = new Dictionary<SpawnedPlayerHandler, Color>();

        private void Awake() => Instance = this;

        public void CirclePlayer(SpawnedPlayerHandler player, Color color) => circledPlayers[player] = color;

        public void Stop(SpawnedPlayerHandler player) => circledPlayers.Remove(player);
    }

    /// <summary>
    /// The cult of the donut match: which players joined it.
    /// </summary>
    public class DonutSMPHandler : MonoBehaviour
    {
        public static DonutSMPHandler Instance { get; private set; }

        public readonly HashSet<PlayableEntity> cultists = new HashSet<PlayableEntity>();

        private void Awake() => Instance = this;

        public bool IsCultist(PlayableEntity player) => cultists.Contains(player);
    }

    /// <summary>
    /// The friends of the local player, by user id.
    /// </summary>
    public class WellFriendsHandler : MonoBehaviour
    {
        public static WellFriendsHandler Instance { get; private set; }

        public readonly HashSet<string> friendIds = new HashSet<string>();

        private void Awake() => Instance = this;

        public bool IsFriend(string userId) => userId != null && friendIds.Contains(userId);
    }

    /// <summary>
    /// Tells the UI which players are around; the count of updates lets the lists refresh.
    /// </summary>
    public class PresenceHandler : MonoBehaviour
    {
        public static PresenceHandler Instance { get; private set; }

        public int PlayersInUIVersion { get; private set; }

        private void Awake() => Instance = this;

        public void UpdatePlayersInUI() => PlayersInUIVersion++;
    }

    public abstract class Wellcosme
    {
        public string id;
    }

    public class Title : Wellcosme
    {
        public string titleText;
    }

    public partial class Pet : Wellcosme
    {
        public bool isEmote;
    }

    /// <summary>
    /// The cosmetics catalogue: each cosmetic by type and id. An id not in it gives an empty one.
    /// </summary>
    public static class WellcosmeHandler
    {
        public static readonly List<Wellcosme> catalogue = new List<Wellcosme>();

        public static T Get<T>(string id) where T : Wellcosme, new()
        {
            foreach (var item in catalogue)
                if (item is T match && match.id == id)
                    return match;
            return new T { id = id };
        }
    }

    /// <summary>
    /// An entity that plays a role with its own look: it may take the cosmetics of the user it
    /// replaces, and may wear a pet.
    /// </summary>
    public abstract class RoleController : PlayableEntity
    {
        protected bool stealsCosmetics;
        protected bool acceptsPets;
        protected string clothesId;
        protected bool makesDeathReport;
        protected bool keepKillTimerActive;

        public bool ShouldStealCosmetics() => stealsCosmetics;
        public bool AcceptsPets() => acceptsPets;
        public bool HasSetPet() => !string.IsNullOrEmpty(cosmetics.pet) && cosmetics.pet != CosmeticsData.CST_EMPTY_PETS;
        public string GetClothesId() => clothesId ?? cosmetics.clothes;
        public void SetPetId(string petId) => cosmetics.pet = petId;
        public void MakesDeathReport(bool value) => makesDeathReport = value;
        public void SetKeepKillTimerActive(bool value) => keepKillTimerActive = value;

        /// <summary>
        /// Keeps only the role's own look: the user's clothes are dropped.
        /// </summary>
        public void DropUsersCosmetics() => clothesId = CosmeticsData.CST_EMPTY_CLOTHES;

        public void PetPlayerIfPossible()
        {
            if (acceptsPets && HasSetPet())
                SpawnPet();
        }
    }
}

namespace Handlers.MenuSceneHandlers
{
    /// <summary>
    /// The local player's profile: its cosmetics, whether it moderates, and the alias spectators
    /// see. Saving keeps the cosmetics in the player prefs until the server takes them.
    /// </summary>
    public class PlayerProfileHandler : MonoBehaviour
    {
        public const string SpectatorAlias = "Spectator";

        public static PlayerProfileHandler Instance { get; private set; }

        public bool IsModerator;
        public CosmeticsData LocalPlayerCosmetics = CosmeticsData.Empty();

        private void Awake() => Instance = this;

        public void SaveDataOnServerBackground()
        {
            PlayerPrefs.SetString("profileCosmetics", JsonUtility.ToJson(LocalPlayerCosmetics));
            PlayerPrefs.Save();
        }
    }
}
