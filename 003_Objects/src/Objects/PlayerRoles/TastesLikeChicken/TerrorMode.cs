using System;
using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.PlayerManagers;
using Photon.Pun;
using UnityEngine;
using UnityEngine.Scripting;
using UnityEngine.UI;

namespace Objects.PlayerRoles.TastesLikeChicken
{
    /// <summary>The events the terror roles send to the other clients.</summary>
    public enum TerrorEventType
    {
        DraggedStart,
        DraggedStop
    }

    /// <summary>The colour sets a terror role's look is drawn in (one a killer team).</summary>
    public enum EColorPalette
    {
        Default,
        Military,
        Meat,
        Spirit
    }

    /// <summary>This client: its user id, and the names of the users in the match.</summary>
    public class Client
    {
        public static Client Instance { get; } = new Client();

        public string UserId => PlayableEntity.Instance != null ? PlayableEntity.Instance.UserID : PhotonNetwork.LocalPlayer?.UserId;

        /// <summary>The name of the user's player; null when no player has that id.</summary>
        public string NameForUserId(string userId) =>
            userId != null && PlayableEntity.TryGetEntity(userId, out PlayableEntity entity) ? entity.Name : null;
    }

    /// <summary>A kill sent by a terror role: who kills, whom, where, and what the victim is.</summary>
    public class TastesLikeChickenKillPacket
    {
        public readonly string killer;
        public string victim;
        public Vector3 victimLocation;
        public EEntityType targetType;

        public TastesLikeChickenKillPacket(string killer) => this.killer = killer;
    }

    /// <summary>The terror creature: a killer that takes the bodies back to its den.</summary>
    [Preserve]
    [RegisterRole(RoleType.TLCTherror)]
    public class TLCTherror : TastesLikeChickenRole
    {
        public override string Name => Localization.Instance.GetLocalizedString("TLC_therror_name");
        public override string SpotlightText => Localization.Instance.GetLocalizedString("TLC_therror_spotlight");
        public override bool HasSpotlightOverride => false;
        public override ESoundSFX IntroSound => default;
        public override int Difficulty => 0;
    }

    /// <summary>The roles that slack on their tasks: walking around earns them nothing.</summary>
    public abstract class TFTaskSlacker : TastesLikeChickenRole
    {
    }

    /// <summary>
    /// The den of a terror role: the area it owns, where it finds the bodies to take back.
    /// </summary>
    public class TLCTerritory : MonoBehaviour
    {
        /// <summary>The user id of the territory's owner.</summary>
        public string ownerUserId;

        /// <summary>How far the territory reaches from its centre.</summary>
        public float radius = 5f;

        public bool Contains(Vector3 position) => Vector2.Distance(transform.position, position) <= radius;

        /// <summary>Whether the player owns the territory and stands in it.</summary>
        public bool PlayerCurrentlyInHisOwnTerritory(PlayerMovementData playerData) =>
            playerData != null && PlayableEntity.Instance != null && PlayableEntity.Instance.UserID == ownerUserId && Contains(playerData.worldLocation);

        /// <summary>The down entity or body in the territory nearest the player; null when there is none.</summary>
        public EntityControllerBase TryToFindReviveEntity(PlayerMovementData playerData)
        {
            var downed = PlayableEntity.PlayableEntities.Values.Where(e => e != null && e.IsDead).Cast<EntityControllerBase>()
                .Concat(FindObjectsOfType<DeadBody>());
            return downed.Where(e => Contains(e.worldLocation))
                .OrderBy(e => Vector3.Distance(e.worldLocation, playerData.worldLocation))
                .FirstOrDefault();
        }
    }

    /// <summary>The body a player left: whose it was and the role it had.</summary>
    public class DeadBody : EntityControllerBase
    {
        public string ownerUserId;
        public GGDRole role;

        public override string player => ownerUserId;

        public override EEntityType GetEntityType() => EEntityType.Player;

        public override byte GetEntitySubType() => 0;

        /// <summary>The body is seen where it lies.</summary>
        public override Vector2[] GetVisibilityOnScreenPoints() => new Vector2[] { transform.position };
    }

    /// <summary>A bird of a flock, where it stands.</summary>
    public class Flockup : MonoBehaviour
    {
        public Vector3 worldLocation => transform.position;
    }

    /// <summary>A flock of birds: gathered, it blocks the kills near its highest bird.</summary>
    public class Flock : MonoBehaviour
    {
        public FlockHandler.EFlockState currentState = FlockHandler.EFlockState.Gathered;
        public readonly List<Flockup> flockups = new List<Flockup>();

        public Flockup highestFlockup => flockups.Where(f => f != null).OrderByDescending(f => f.worldLocation.y).FirstOrDefault();
    }

    /// <summary>The flocks of the map, by id.</summary>
    public class FlockHandler
    {
        public enum EFlockState
        {
            Gathered,
            Scattered
        }

        public static FlockHandler Instance { get; } = new FlockHandler();

        public readonly Dictionary<string, Flock> local_flocks = new Dictionary<string, Flock>();
    }

    /// <summary>A sabotage that can sit on an object; the player it catches handles it, then tells the others.</summary>
    public abstract class Sabotage : MonoBehaviour
    {
        /// <summary>The user who last set the sabotage off.</summary>
        public string TriggeredBy { get; private set; }

        public void HandleSelfThenSendEvent(string userId)
        {
            TriggeredBy = userId;
            EventManager.TriggerEvent(GetType().Name, userId);
        }
    }

    /// <summary>A sabotage that hides its object.</summary>
    public class SabotageStealth : Sabotage
    {
    }

    /// <summary>A sabotage that haunts its object.</summary>
    public class SaboHaunt : Sabotage
    {
    }

    public static class SabotageController
    {
        /// <summary>The sabotage turning the object into a kill stone; null when there is none.</summary>
        public static Sabotage IsKillStone(GameObject target) => target != null ? target.GetComponentInChildren<Sabotage>() : null;
    }

    /// <summary>Rich text for the world labels.</summary>
    public static class RichTextSystem
    {
        /// <summary>The text with its tags kept; mirrored reverses the letters (a label read through a mirror).</summary>
        public static string ConvertTextAndTags(string text, bool mirrored)
        {
            if (!mirrored || string.IsNullOrEmpty(text)) return text;
            var parts = System.Text.RegularExpressions.Regex.Split(text, "(<[^>]*>)");
            return string.Concat(parts.Reverse().Select(part => part.StartsWith("<") ? part : new string(part.Reverse().ToArray())));
        }
    }

    public static class VectorUtil
    {
        /// <summary>The distance between the points; flat ignores the depth (z).</summary>
        public static float VectorDistance(Vector3 a, Vector3 b, bool flat) =>
            flat ? Vector2.Distance(a, b) : Vector3.Distance(a, b);

        /// <summary>The direction from one point to the other (zero when they meet).</summary>
        public static Vector3 NormalizeDirectionFromVector3(Vector3 from, Vector3 to) => (to - from).normalized;
    }

    /// <summary>The HUD's panel of role buttons, and how they are laid out.</summary>
    public class UIRoleController
    {
        public const float BUTTON_EDGE_OFFSET = 20f;
        public const float BUTTON_SIZE = 120f;
        public const float BUTTON_MARGIN = 10f;

        private RectTransform parent;

        public static UIRoleController Instance { get; } = new UIRoleController();

        public RectTransform buttonParent
        {
            get
            {
                if (parent != null) return parent;
                var panel = new GameObject("Role Buttons");
                panel.transform.SetParent(UIHandler.Instance.transform, false);
                return parent = panel.AddComponent<RectTransform>();
            }
        }
    }

    /// <summary>The battle royale mode's players, as they are shown (their printed names), by user id.</summary>
    public class UIBattleroyaleModeRoleController
    {
        public class CustomPlayerData
        {
            public string printedName;
        }

        /// <summary>The mode's controller; none outside the battle royale mode.</summary>
        public static UIBattleroyaleModeRoleController Instance { get; set; }

        public Dictionary<string, CustomPlayerData> customPlayerData = new Dictionary<string, CustomPlayerData>();
    }

    /// <summary>
    /// The map's entities by id, and the buttons' cooldowns: a button cools down until its time is
    /// up, and can't be pressed meanwhile.
    /// </summary>
    public class EntityControllerManager
    {
        private readonly Dictionary<Button, float> cooldownEnds = new Dictionary<Button, float>();

        public static EntityControllerManager Instance { get; } = new EntityControllerManager();

        public Dictionary<string, EntityControllerBase> local_entities =>
            PlayableEntity.PlayableEntities.Values.Where(e => e != null).GroupBy(e => e.player ?? e.name)
                .ToDictionary(g => g.Key, g => (EntityControllerBase)g.First());

        /// <summary>Whether the entity is hidden from the others (invisible, or down in a vent).</summary>
        public bool DebuffsPreventVisibility(PlayableEntity entity) => entity != null && (entity.IsInvisible || entity.InVent);

        public void StartCooldownOnButton(Button button, float seconds)
        {
            if (button == null) return;
            cooldownEnds[button] = Time.time + seconds;
            button.interactable = false;
            Utilities.CoroutineHandler.Start(EndCooldown(button, seconds));
        }

        private System.Collections.IEnumerator EndCooldown(Button button, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            if (button != null && cooldownEnds.TryGetValue(button, out float end) && Time.time >= end)
                button.interactable = true;
        }

        /// <summary>Whether the button's cooldown is over (the kill bit flag names the check, any kill).</summary>
        public bool CheckCooldown(Button button, int requiredBitflag) =>
            button != null && (!cooldownEnds.TryGetValue(button, out float end) || Time.time >= end);

        /// <summary>The living entity nearest the one given within the range; null when there is none.</summary>
        public EntityControllerBase ClosestEntity(EntityControllerBase from, float range)
        {
            if (from == null) return null;
            return local_entities.Values
                .Where(e => e != null && e != from && Vector3.Distance(e.worldLocation, from.worldLocation) <= range)
                .OrderBy(e => Vector3.Distance(e.worldLocation, from.worldLocation))
                .FirstOrDefault();
        }
    }

    /// <summary>The vent screen: the vent the player is in, and its exit button.</summary>
    public class UIVentController : MonoBehaviour
    {
        private static UIVentController instance;

        public static UIVentController Instance => instance != null ? instance : instance = MakeInstance();

        public Handlers.GameHandlers.VentHandlers.VentHandler CurrentVent => PlayableEntity.Instance != null ? PlayableEntity.Instance.CurrentVent : null;

        public GameObject exitButton;

        private static UIVentController MakeInstance()
        {
            var controller = new GameObject(nameof(UIVentController)).AddComponent<UIVentController>();
            controller.exitButton = new GameObject("Exit Button");
            controller.exitButton.transform.SetParent(controller.transform, false);
            controller.gameObject.SetActive(false);
            return controller;
        }
    }

    /// <summary>The achievements the player unlocked in the match, with where each was unlocked.</summary>
    public class AchievementHandler
    {
        public static AchievementHandler Instance { get; } = new AchievementHandler();

        public readonly Dictionary<AchievementType, string> unlocked = new Dictionary<AchievementType, string>();

        public void UnlockAchievement(AchievementType achievement, string location)
        {
            if (!unlocked.ContainsKey(achievement)) unlocked[achievement] = location;
        }
    }

    /// <summary>The colour set each terror role is drawn in by default.</summary>
    public static class LoadoutPaletteUtil
    {
        public static EColorPalette DefaultColorPalettesForRole(RoleType role) => role switch
        {
            RoleType.TLCHunter => EColorPalette.Military,
            RoleType.TLCUndertaker => EColorPalette.Meat,
            RoleType.TLCTherror => EColorPalette.Spirit,
            _ => EColorPalette.Default
        };
    }

    /// <summary>
    /// Blends a player's outfit colours; the colour set it shows comes from the player's network
    /// properties (the set it chose), else from its role's default.
    /// </summary>
    public class OutfittedPlayerLerper
    {
        public const string PaletteKey = "ColorPalette";

        public readonly string player;

        /// <summary>The outfit parts blended: body, hat, eyes and pet.</summary>
        public readonly bool body, hat, eyes, pet;

        public OutfittedPlayerLerper(string player, bool body, bool hat, bool eyes, bool pet)
        {
            this.player = player;
            this.body = body;
            this.hat = hat;
            this.eyes = eyes;
            this.pet = pet;
        }

        public EColorPalette GetNetworkedColorPalette(string userId)
        {
            if (userId != null && PlayableEntity.TryGetEntity(userId, out PlayableEntity entity))
            {
                var owner = entity.PhotonView != null ? entity.PhotonView.Owner : null;
                if (owner != null && owner.CustomProperties != null && owner.CustomProperties[PaletteKey] is int palette)
                    return (EColorPalette)palette;
                if (entity.PlayerRole != null) return LoadoutPaletteUtil.DefaultColorPalettesForRole(entity.PlayerRole.RoleType);
            }
            return EColorPalette.Default;
        }
    }

    /// <summary>Game seconds as the HUD writes them.</summary>
    public static class GameSecondsFormat
    {
        /// <summary>Seconds with a tenth: 4.25 is "4.2s".</summary>
        public static string FormatGameSecondsPrecisionWithSeconds(this float seconds) =>
            (Mathf.Floor(seconds * 10f) / 10f).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + "s";

        /// <summary>Whole seconds with the minutes: 65.7 is "1:05".</summary>
        public static string FormatGameSecondsNoPrecisionWithMinutes(this float seconds)
        {
            int whole = Mathf.FloorToInt(seconds);
            return (whole / 60) + ":" + (whole % 60).ToString("00");
        }
    }
}
