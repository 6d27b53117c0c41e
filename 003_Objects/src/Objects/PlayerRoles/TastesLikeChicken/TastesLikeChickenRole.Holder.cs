using System;
using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.PlayerManagers;
using Photon.Pun;
using UnityEngine;

namespace Objects.PlayerRoles.TastesLikeChicken
{
    /// <summary>
    /// What a terror role reads of its holder and of the match: where the holder is and looks,
    /// the entity nearest in reach, its walk toward the walk achievement, its drag cooldown, its
    /// look's colours, its buttons and the events it sends.
    /// </summary>
    public abstract partial class TastesLikeChickenRole
    {
        /// <summary>The step (per frame, and in all) that counts toward the walk achievement.</summary>
        public const float INTERACT_DISTANCE_TO_REACHIEVE_BONUS = 1f;

        /// <summary>The kill check every kill press asks the cooldown for.</summary>
        protected const int pressButtonRequiredKillBitflag = 1;

        public const string ExtremeLoadoutResource = "Loadouts/Extreme";

        private static int localTasksCompleted;
        private int tasksCompletedAtReset;
        private float dragCooldownEnd;
        private EntityControllerBase closestEntityInReach;

        protected OutfittedPlayerLerper lerper;
        protected Vector3 lastInteractLocation;
        protected float interactDistanceMoved;

        static TastesLikeChickenRole()
        {
            EventManager.AddListener<LocalPlayerTaskCompletedEvent>(_ => localTasksCompleted++);
        }

        /// <summary>The holder.</summary>
        protected PlayableEntity entity => Owner;

        protected PlayerMovementData player_data => Owner != null ? Owner.player_data : null;

        protected bool player_dead => Owner != null && Owner.dead;

        protected RoleType type => RoleType;

        protected string playerOrUserID => player;

        protected Vector3 worldLocation => Owner != null ? Owner.worldLocation : transform.position;

        protected Vector3 playerLocation => player_data != null ? player_data.worldLocation : worldLocation;

        /// <summary>How far a kill or drag press reaches: the game's kill distance.</summary>
        protected float pressButtonMaxRange => GameHandler.Options.GetFloat(FloatOptionNames.KillDistance);

        /// <summary>The entity nearest the holder within reach (found again once cleared).</summary>
        protected EntityControllerBase closestEntity
        {
            get => closestEntityInReach != null ? closestEntityInReach : closestEntityInReach = EntityControllerManager.Instance.ClosestEntity(entity, pressButtonMaxRange);
            set => closestEntityInReach = value;
        }

        /// <summary>Whether the local player finished a task since the walked distance was last reset (clearing it starts a new count).</summary>
        protected bool taskCompletedSinceLastDistanceCountReset
        {
            get => localTasksCompleted > tasksCompletedAtReset;
            set => tasksCompletedAtReset = value ? localTasksCompleted - 1 : localTasksCompleted;
        }

        /// <summary>Seconds until the holder may drag again (setting it starts the countdown).</summary>
        public float drag_cooldown_timer
        {
            get => Mathf.Max(0f, dragCooldownEnd - Time.time);
            set => dragCooldownEnd = Time.time + value;
        }

        protected SoundManager.SoundEventHandler eventHandler => SoundManager.Instance.eventHandler;

        /// <summary>Whether the extreme loadout (the killer teams' colour sets) is installed.</summary>
        protected bool ExtremeLoadoutInstalled() => Resources.Load<UnityEngine.Object>(ExtremeLoadoutResource) != null;

        /// <summary>The colour the role is drawn in with the colour set.</summary>
        protected Color TheseColorsForPalette(EColorPalette palette, RoleType roleType) => palette switch
        {
            EColorPalette.Military => new Color(0.33f, 0.42f, 0.18f),
            EColorPalette.Meat => new Color(0.72f, 0.16f, 0.16f),
            EColorPalette.Spirit => new Color(0.55f, 0.75f, 0.95f),
            _ => Color.red
        };

        /// <summary>Whether the winners' role plays on this role's side: the terror roles win together, dead or alive.</summary>
        protected bool CurrentRoleAllignedWithWinners(RoleType winnerRole, bool dead) =>
            winnerRole == RoleType ||
            (PlayerRolesManager.RoleMap.TryGetValue(winnerRole, out Type winnerType) && typeof(TastesLikeChickenRole).IsAssignableFrom(winnerType));

        /// <summary>Where the holder's body (its player container) stands.</summary>
        protected Vector3 BestPlayerContainerTransform() => Owner != null ? Owner.transform.position : transform.position;

        /// <summary>The terror roles' territories on the map.</summary>
        protected IEnumerable<TLCTerritory> AllTerritories() => UnityEngine.Object.FindObjectsOfType<TLCTerritory>();

        /// <summary>The holder's own territory (none when it owns none).</summary>
        protected TLCTerritory TLC_territory => AllTerritories().FirstOrDefault(t => t.ownerUserId == player);

        /// <summary>Shows or hides the vent's exit button.</summary>
        protected void UpdateExitButton(bool shown) => UIVentController.Instance.exitButton.SetActive(shown);

        /// <summary>A role button on the HUD's role panel: its sprite, its place, its key, and what a click does.</summary>
        protected UICooldownButton CreateButton(Sprite sprite, Rect rect, KeyCode key, Action onClick)
        {
            var button = UIButtonFactory.CreateCooldownButton(key.ToString(), string.Empty, onClick);
            if (sprite != null) button.Sprite = sprite;
            button.transform.SetParent(UIRoleController.Instance.buttonParent, false);
            if (button.transform is RectTransform rectTransform)
            {
                rectTransform.anchoredPosition = rect.position;
                rectTransform.sizeDelta = rect.size;
            }
            return button;
        }

        /// <summary>Sends the kill straight to the match: the holder murders the victim the packet names.</summary>
        protected void FallbackKill(TastesLikeChickenKillPacket packet)
        {
            if (Owner == null || packet.victim == null || !PlayableEntity.TryGetEntity(packet.victim, out PlayableEntity victim)) return;
            Owner.Player.CmdCheckMurder(victim.Player);
        }

        /// <summary>Sends the terror event to the role's copies on every client.</summary>
        protected void CommandConnection(TerrorEventType eventType, object first, object second, object third)
        {
            if (photonView != null) photonView.RPC(nameof(RPCTerrorEvent), RpcTarget.All, (int)eventType, player ?? string.Empty);
            else RPCTerrorEvent((int)eventType, player ?? string.Empty);
        }

        /// <summary>A terror event came: it is told to the listeners of its name, with the sender's user id.</summary>
        [PunRPC]
        public void RPCTerrorEvent(int eventType, string senderUserId) =>
            EventManager.TriggerEvent(((TerrorEventType)eventType).ToString(), senderUserId);
    }
}
