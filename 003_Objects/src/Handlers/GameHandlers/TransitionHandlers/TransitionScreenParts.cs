using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Handlers.GameHandlers.PlayerHandlers;
using Objects.PlayerRoles;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.GameHandlers.TransitionHandlers
{
    /// <summary>The transition screen's background loops (SoundManager plays them by this name).</summary>
    public enum TransitionSceneEnum
    {
        Caps,
        Ship,
        Farm,
        DeathLoss,
        DeathLoser,
        UnderWater,
        SplashDeath,
        FireBurning,
        DesertThemeAmbience,
        EagletonThemeAmbience,
        GoJail,
        ZenScene
    }

    /// <summary>
    /// The ejected goose of the ejection screen: the rock it rides, the side it faces, and the two
    /// flags that keep it from jumping.
    /// </summary>
    public class GooseHATController : MonoBehaviour
    {
        public Transform rockParent;
        public bool facingRight = true;

        /// <summary>Set while something forbids the jump.</summary>
        public bool iProhibit;

        /// <summary>Set while the goose does its trick (no jump meanwhile).</summary>
        public bool nifty;

        private void LateUpdate()
        {
            Vector3 scale = transform.localScale;
            scale.x = Mathf.Abs(scale.x) * (facingRight ? 1f : -1f);
            transform.localScale = scale;
        }
    }

    /// <summary>The crows' effect over the win screen (hidden on a live, non-intro win screen).</summary>
    public class CrowScreenEffect : MonoBehaviour
    {
    }

    /// <summary>The panel of what a game earned: meat, eggs, rank and experience.</summary>
    public class EggPanelHandler : MonoBehaviour
    {
        [SerializeField] private TMP_Text meatText;
        [SerializeField] private TMP_Text eggsText;
        [SerializeField] private TMP_Text rankText;
        [SerializeField] private TMP_Text xpText;
        [SerializeField] private GameObject bonusObject;

        public int MeatIcons { get; private set; }
        public int EggIcons { get; private set; }

        /// <summary>Shows the amounts (an empty text hides a line's amount), how many icons each line has, and the rank and experience gained.</summary>
        public void SetMenu(string meat, int meatIcons, string eggs, int eggIcons, bool showBonus, int rank, int xp)
        {
            MeatIcons = meatIcons;
            EggIcons = eggIcons;
            if (meatText != null) meatText.text = meat;
            if (eggsText != null) eggsText.text = eggs;
            if (rankText != null) rankText.text = rank > 0 ? "+" + rank : string.Empty;
            if (xpText != null) xpText.text = xp > 0 ? "+" + xp : string.Empty;
            if (bonusObject != null) bonusObject.SetActive(showBonus);
        }
    }

    /// <summary>A replayed game's player as the replay keeps it.</summary>
    public class ReplayPlayerHandler : MonoBehaviour
    {
        [Serializable]
        public class ReplayPlayerData
        {
            public string uid;
            public string playerName;
            public int playerColour;
            public string clothesId;
            public string hatId;
            public string eyesId;
            public bool facingRight = true;
            public int gardenGnomeLevel;
            public RoleType role;
        }

        public static ReplayPlayerHandler Instance { get; private set; }

        public ReplayPlayerData playerData = new ReplayPlayerData();

        /// <summary>Every player of the replayed game.</summary>
        public List<ReplayPlayerData> playersData = new List<ReplayPlayerData>();

        private void Awake()
        {
            if (Instance == null)
                Instance = this;
        }
    }

    /// <summary>
    /// One player's counts of a squad game (how often it was killed, kicked, reported...), added
    /// up from the game's messages for its statistics.
    /// </summary>
    public class RabbitStatisticAccumulator
    {
        public ReplayPlayerHandler.ReplayPlayerData Player;
        public RoleType EntityRole;

        public int TimesBeingKilled;
        public int TimesBeingKicked;
        public int TimesBeingReported;
        public int TimesWasingTheSilverDuck;
        public int TimesRam;
        public int TimesRammed;
        public int TimesRevived;
        public int TimesBeingDowned;
        public int TimesDragged;
        public int TimesBeingDragged;
        public int TotalKilled;
        public int FalsifyReport;
        public int TotalTasks;
        public int TasksCompleted;

        public RabbitStatisticAccumulator(ReplayPlayerHandler.ReplayPlayerData player)
        {
            Player = player ?? new ReplayPlayerHandler.ReplayPlayerData();
            EntityRole = Player.role;
        }

        public RabbitStatisticAccumulator(PlayableEntity player)
        {
            Player = new ReplayPlayerHandler.ReplayPlayerData();
            if (player == null)
                return;
            Player.uid = player.UserID;
            Player.playerName = player.Nickname;
            Player.playerColour = player.ColorId;
            Player.facingRight = player.FacingRight;
            if (player.Cosmetics != null)
            {
                Player.hatId = player.Cosmetics.Hat;
                Player.clothesId = player.Cosmetics.Clothes;
                Player.eyesId = player.Cosmetics.Eyes;
            }
            EntityRole = player.PlayerRole != null ? player.PlayerRole.RoleType : RoleType.None;
            Player.role = EntityRole;
        }
    }

    /// <summary>A player's awards of a squad game, as the server sends them: one value per message of TLCMessages.</summary>
    public class TLCAccumulator
    {
        /// <summary>The awards' names, in the order of their values.</summary>
        public static readonly string[] TLCMessages =
        {
            "Kill Count", "Times Killed", "Revive Count", "Times Downed", "Times Who Did It", "Times Voted To Kick",
            "Ram Count", "Times Rammed", "Drag Count", "Times Being Dragged", "Times Task Completed", "Available Tasks"
        };

        public PlayableEntity Player;

        /// <summary>The award values, one per message.</summary>
        public object[] TLCAccumulatorAward;

        public TLCAccumulator(PlayableEntity player)
        {
            Player = player;
            TLCAccumulatorAward = TLCMessages.Select(_ => (object)0).ToArray();
        }
    }

    /// <summary>What the host tells the clients after a transition: where to go on the grid and how fast.</summary>
    [Serializable]
    public class MessageToClientAfterTransition
    {
        public int gridObjectIndex;
        public float baseSpeed;
        public float speedMultiple;
        public string UID;
    }

    /// <summary>A part of the ship's map that the transition lifts out of the map's hierarchy; each kind has one instance.</summary>
    public abstract class ShipPreset<T> : MonoBehaviour where T : ShipPreset<T>
    {
        public static T Instance { get; private set; }

        protected virtual void Awake() => Instance = (T)this;
    }

    public class ShipClosetPreset : ShipPreset<ShipClosetPreset> { }
    public class ShipAdminPreset : ShipPreset<ShipAdminPreset> { }
    public class ShipVentPreset : ShipPreset<ShipVentPreset> { }
    public class ShipNavPreset : ShipPreset<ShipNavPreset> { }
    public class ShipGaragePreset : ShipPreset<ShipGaragePreset> { }
    public class ShipO2Preset : ShipPreset<ShipO2Preset> { }

    /// <summary>The goose's pieces by id: emergency bodies and eyes, and the ids of the hats and clothes by index.</summary>
    public class SkinPieceDictionaryHolder : MonoBehaviour
    {
        public static SkinPieceDictionaryHolder Instance { get; private set; }

        [SerializeField] private List<Sprite> emergencyBodies = new List<Sprite>();
        [SerializeField] private List<Sprite> eyes = new List<Sprite>();
        [SerializeField] private List<string> hatIds = new List<string>();
        [SerializeField] private List<string> clothesIds = new List<string>();

        private void Awake() => Instance = this;

        /// <summary>The emergency body of the id (its index), or null.</summary>
        public Sprite GetEmergencyBodyById(int id) => id >= 0 && id < emergencyBodies.Count ? emergencyBodies[id] : null;

        /// <summary>The eyes of the id (the sprite of that name), or null.</summary>
        public Sprite GetEyeById(string id) => eyes.Find(sprite => sprite != null && sprite.name == id);

        public string GetHatIdByIndex(int index) => index >= 0 && index < hatIds.Count ? hatIds[index] : string.Empty;

        public string GetClothesIdByIndex(int index) => index >= 0 && index < clothesIds.Count ? clothesIds[index] : string.Empty;
    }

    /// <summary>The body sprite of each player colour, by the colour's index.</summary>
    public class ColorDictionaryHolder : MonoBehaviour
    {
        public static ColorDictionaryHolder Instance { get; private set; }

        public List<Sprite> colors = new List<Sprite>();

        private void Awake() => Instance = this;
    }

    /// <summary>The garden gnome's ranks: the experience each level needs (the resource GardenGnomeSO).</summary>
    public class GardenGnomeSO : ScriptableObject
    {
        [Serializable]
        public class GardenGnomeProgression
        {
            public int level;
            public int amountXpNeeded;
        }

        private static GardenGnomeSO instance;

        public static GardenGnomeSO Instance => instance != null ? instance
            : instance = Resources.Load<GardenGnomeSO>(nameof(GardenGnomeSO)) ?? CreateInstance<GardenGnomeSO>();

        public List<GardenGnomeProgression> gardenGnomeProgressionMatch = new List<GardenGnomeProgression>();
    }

    /// <summary>An effect the game can show on a player (a prefab spawned on it).</summary>
    public class TransitionEffect
    {
        public GameObject prefab;

        public MessageEffect.EventEffectCall LastCall { get; private set; }

        /// <summary>Shows (or hides) the effect on the target (an object or one of its components).</summary>
        public void DoEffect(object target, bool doShow, MessageEffect.EventEffectCall call = MessageEffect.EventEffectCall.NONE)
        {
            LastCall = call;
            Transform parent = target switch
            {
                GameObject gameObject => gameObject.transform,
                Component component => component.transform,
                _ => null
            };
            if (parent == null || prefab == null)
                return;
            Transform shown = parent.Find(prefab.name);
            if (doShow && shown == null)
                UnityEngine.Object.Instantiate(prefab, parent).name = prefab.name;
            else if (!doShow && shown != null)
                UnityEngine.Object.Destroy(shown.gameObject);
        }
    }

    /// <summary>How an effect was called.</summary>
    public static class MessageEffect
    {
        public enum EventEffectCall
        {
            NONE,
            ACCESSIBILITY_OPTION_DISABLE_FLASH
        }
    }

    /// <summary>The effects by name; a name with no effect set gets one of no prefab (it shows nothing).</summary>
    public class EffectDatabase
    {
        public class EffectTable : Dictionary<string, TransitionEffect>
        {
            public new TransitionEffect this[string key]
            {
                get
                {
                    if (!TryGetValue(key ?? string.Empty, out TransitionEffect effect))
                        base[key ?? string.Empty] = effect = new TransitionEffect();
                    return effect;
                }
                set => base[key ?? string.Empty] = value;
            }
        }

        public static EffectDatabase Instance { get; } = new EffectDatabase();

        public readonly EffectTable effectDictionary = new EffectTable();
    }

    /// <summary>Sends the levels' interface of every player back to its start (once a session, after the first game).</summary>
    public class SendToAllLevelUI : MonoBehaviour
    {
        public static SendToAllLevelUI Instance { get; private set; }

        public event Action OnResetInfo;

        private void Awake() => Instance = this;

        public void ResetInfo() => OnResetInfo?.Invoke();
    }

    /// <summary>The hub's head and tail cameras (the intro frames them on the players).</summary>
    public class HubHandler : MonoBehaviour
    {
        public static HubHandler Instance { get; private set; }

        [SerializeField] private Camera headCamera;
        [SerializeField] private Camera tailCamera;

        /// <summary>The cameras' size on the intro.</summary>
        [SerializeField] private float introSize = 5f;

        private void Awake() => Instance = this;

        public void AdjustHeadAndTailCamerasOnIntro()
        {
            foreach (Camera camera in new[] { headCamera, tailCamera })
            {
                if (camera == null)
                    continue;
                camera.enabled = true;
                camera.orthographicSize = introSize;
            }
        }
    }

    /// <summary>The replay's interface: its full background.</summary>
    public class ReplayUIHandler : MonoBehaviour
    {
        public static ReplayUIHandler Instance { get; private set; }

        public CanvasGroup fullBGImage;

        private void Awake() => Instance = this;
    }

    /// <summary>Descriptions of enum values (their Description attribute, or their name).</summary>
    public static class EnumExtension
    {
        public static string GetDescription(Enum value)
        {
            if (value == null)
                return string.Empty;
            FieldInfo field = value.GetType().GetField(value.ToString());
            System.ComponentModel.DescriptionAttribute description = field != null ? field.GetCustomAttribute<System.ComponentModel.DescriptionAttribute>() : null;
            return description != null ? description.Description : value.ToString();
        }
    }

    /// <summary>A bell of the map that calls a meeting; the transitions disable every bell.</summary>
    public class Bell : MonoBehaviour
    {
        private static readonly List<Bell> bells = new List<Bell>();

        private void OnEnable() => bells.Add(this);

        private void OnDisable() => bells.Remove(this);

        public static void DisableAll()
        {
            foreach (Bell bell in bells.ToArray())
                bell.enabled = false;
        }
    }

    /// <summary>The writing minigame's tabs.</summary>
    public class WritingMinigameHandler : MonoBehaviour
    {
        public static WritingMinigameHandler Instance { get; private set; }

        [SerializeField] private GameObject[] tabs = new GameObject[0];

        private void Awake() => Instance = this;

        public void DisableTabs()
        {
            foreach (GameObject tab in tabs)
            {
                if (tab != null)
                    tab.SetActive(false);
            }
        }
    }

    /// <summary>The in-game chat: its button and its panel.</summary>
    public partial class ChatHandler : MonoBehaviour
    {
        public static ChatHandler Instance { get; private set; }

        public GameObject chatButton;

        [SerializeField] private GameObject chatPanel;

        public bool isOpen;

        private void Awake() => Instance = this;

        public void OpenChat()
        {
            isOpen = true;
            if (chatPanel != null) chatPanel.SetActive(true);
        }

        public void CloseChat()
        {
            isOpen = false;
            if (chatPanel != null) chatPanel.SetActive(false);
        }
    }

    /// <summary>The buttons of the hub's entrances.</summary>
    public class ConnectionButtonsHandler : MonoBehaviour
    {
        public static ConnectionButtonsHandler Instance { get; private set; }

        [SerializeField] private Button[] buttons = new Button[0];

        private void Awake() => Instance = this;

        public void DisableAllButtons()
        {
            foreach (Button button in buttons)
            {
                if (button != null)
                    button.interactable = false;
            }
        }
    }

    /// <summary>The local microphone's caution (muted while set) and volume.</summary>
    public class MicrophoneHandler : MonoBehaviour
    {
        public static MicrophoneHandler Instance { get; private set; }

        public bool Caution { get; private set; }

        public float Volume { get; private set; } = 1f;

        /// <summary>Raised with the volume the microphone sends at (0 under caution).</summary>
        public event Action<float> OnSendVolumeChanged;

        private void Awake() => Instance = this;

        public void SetCaution(bool caution)
        {
            Caution = caution;
            OnSendVolumeChanged?.Invoke(caution ? 0f : Volume);
        }

        public void SetVolume(float volume)
        {
            Volume = Mathf.Clamp01(volume);
            OnSendVolumeChanged?.Invoke(Caution ? 0f : Volume);
        }
    }

    /// <summary>A window asking the player to confirm an ally request.</summary>
    public class ConfirmationWindow : MonoBehaviour
    {
        [SerializeField] private TMP_Text nameText;
        [SerializeField] private TMP_Text infoText;

        public string RequestUid { get; private set; }
        public string RequestId { get; private set; }
        public int OriginType { get; private set; }
        public int RequestType { get; private set; }

        public void SetRequestUser(string uid, string id, string friendInfo, int originType, int requestType)
        {
            RequestUid = uid;
            RequestId = id;
            OriginType = originType;
            RequestType = requestType;
            if (nameText != null) nameText.text = id;
            if (infoText != null) infoText.text = friendInfo;
        }
    }

    /// <summary>The player's social side: its allies, its friends and the window of an ally request.</summary>
    public class SocialsService : MonoBehaviour
    {
        [Serializable]
        public class FriendsData
        {
            public List<string> friendsInfo = new List<string>();
        }

        [Serializable]
        public class SocialData
        {
            public FriendsData fraData = new FriendsData();
        }

        /// <summary>The most allies a player can have.</summary>
        public const int MAX_ALLIES = 5;

        public static SocialsService instance;

        public GameObject confirmationWindowPrefab;

        public SocialData socData = new SocialData();

        public List<string> allies = new List<string>();

        private void Awake() => instance = this;

        public bool IsAlreadyAnAlly(string id) => allies.Contains(id);
    }

    /// <summary>The hub's camera: its shake, and the sections of the hub it shows.</summary>
    public class GCamera : MonoBehaviour
    {
        public enum HubSectionType
        {
            Hub,
            TransitionRoom
        }

        public static GCamera Instance { get; private set; }

        /// <summary>How long a shake lasts, in seconds.</summary>
        [SerializeField] private float shakeDuration = 0.5f;

        private float shake;
        private float shakeTime;
        private Vector3 restPosition;

        private void Awake() => Instance = this;

        /// <summary>Shakes the camera by the intensity (in world units) for the shake's duration.</summary>
        public void SetShake(float intensity)
        {
            if (shakeTime <= 0f)
                restPosition = transform.localPosition;
            shake = intensity;
            shakeTime = shakeDuration;
        }

        private void LateUpdate()
        {
            if (shakeTime <= 0f)
                return;
            shakeTime -= Time.deltaTime;
            transform.localPosition = shakeTime > 0f ? restPosition + (Vector3)(UnityEngine.Random.insideUnitCircle * shake) : restPosition;
        }
    }

    /// <summary>The fields of a user.</summary>
    public static class UserField
    {
        /// <summary>The id of the dummy players (the test geese).</summary>
        public const string DUMMY_UID = "DUMMY";
    }

    /// <summary>The colours the testers' geese can wear.</summary>
    public enum Appearance
    {
        RED,
        BLUE,
        GREEN,
        YELLOW
    }

    /// <summary>The tester's goose: the colour it wears.</summary>
    public static class FPPTester
    {
        public static string currentColor = Appearance.RED.ToString();
    }

    /// <summary>Which accessibility options the player turned on (kept in the player's prefs).</summary>
    public static class AccessibilitySettings
    {
        private static string Key(AccessibilityOptions option) => "Accessibility_" + option;

        public static bool IsEnabled(AccessibilityOptions option) => PlayerPrefs.GetInt(Key(option), 0) == 1;

        public static void SetEnabled(AccessibilityOptions option, bool enabled) => PlayerPrefs.SetInt(Key(option), enabled ? 1 : 0);
    }

    /// <summary>The kinds of the map's props.</summary>
    public enum PropType
    {
        None,
        AccessCard
    }

    /// <summary>A prop of the map: its kind, the gates it opens, and whether it is shown (here and for everyone).</summary>
    public class TransitionProp : MonoBehaviour
    {
        public PropType type;

        public List<GameObject> sendingGates = new List<GameObject>();

        /// <summary>Raised when the prop asks to be shown or hidden for everyone.</summary>
        public event Action<TransitionProp, bool> OnSendVisible;

        public void SetVisible(bool visible)
        {
            foreach (Renderer renderer in GetComponentsInChildren<Renderer>(true))
                renderer.enabled = visible;
        }

        /// <summary>Shows or hides the prop here and asks for it for everyone.</summary>
        public void CmdSetVisible(bool visible)
        {
            SetVisible(visible);
            OnSendVisible?.Invoke(this, visible);
        }
    }

    /// <summary>The props of the map.</summary>
    public class PropController : MonoBehaviour
    {
        public static PropController Instance { get; private set; }

        public List<TransitionProp> props = new List<TransitionProp>();

        private void Awake()
        {
            Instance = this;
            if (props.Count == 0)
                props.AddRange(FindObjectsOfType<TransitionProp>());
        }
    }
}
