using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using APIs.DragAndDrop;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.GameManagers;
using Photon.Pun;
using UnityEngine;
using Utilities;

namespace Objects.PlayerRoles.Classic
{
    /// <summary>
    /// The classic roles' bomb and mark: who holds the bomb, whom it goes to, whom the role has
    /// marked, and how the role reaches its player (local, AI or over the network).
    /// </summary>
    public abstract partial class ClassicRole
    {
        /// <summary>The entity the held bomb is handed to.</summary>
        public PlayableEntity bombTarget;
        /// <summary>The entity this role has marked.</summary>
        public PlayableEntity targetOfBomb;
        public GameObject bomb;
        /// <summary>Whether the holder carries the bomb.</summary>
        public bool bombed;
        /// <summary>Whether a timed explosion is pending.</summary>
        public bool boomOnCombust;
        /// <summary>Set while a handoff is being agreed over the network; no new target is taken meanwhile.</summary>
        protected bool syncing;
        /// <summary>Whether the local target of the bomb holds a role of its own (a Bomber or a Kidnapper).</summary>
        protected bool localTargetOfBombGotRole;

        protected readonly List<PlayableEntity> markedPlayers = new List<PlayableEntity>();

        /// <summary>The roles a dog (a marking role) is after, and the dogs that are hunting.</summary>
        protected static readonly HashSet<GGDRole> dogIsAfterMe = new HashSet<GGDRole>();
        protected static readonly HashSet<GGDRole> activeDog = new HashSet<GGDRole>();

        /// <summary>The modifiers the room gave this role.</summary>
        public readonly List<Modifier> MyModifiers = new List<Modifier>();

        /// <summary>The holder's collider that others touch.</summary>
        protected Collider2D myInteractable => Owner != null ? Owner.myInteractable : null;

        /// <summary>Whether this role is hunting someone (it is an active dog).</summary>
        protected bool PlayerIsTargeteer => activeDog.Contains(this);

        /// <summary>Whether the role's player is the one the local player's kidnapper targets, or the whole crew is.</summary>
        protected bool IsEntireCrewOrKidnapperTarget(Kidnapper kidnapper = null)
        {
            kidnapper ??= Kidnapper.instance;
            return kidnapper != null && (kidnapper.targetOfBomb == null || kidnapper.targetOfBomb == targetOfBomb);
        }

        /// <summary>A component the role's extension holds (a marker put on the role's object).</summary>
        public T TryGetExtension<T>() where T : Component => this.GetOrAddComponent<T>();

        /// <summary>Whether the role's object has a T; gives it.</summary>
        protected bool HasComponent<T>(out T component) where T : Component => gameObject.HasComponent(out component);

        /// <summary>Whether the holder is being carried by a transporter; gives it.</summary>
        protected bool Transports(out AITaskTransportPlayer transport)
        {
            transport = Owner != null ? Owner.CurrentTransporter as AITaskTransportPlayer : null;
            return transport != null;
        }

        /// <summary>Runs the action on the T of the holder's object (added when it has none).</summary>
        protected void Start<T>(Action<T> action) where T : Component
        {
            var component = Owner != null ? Owner.GetOrAddComponent<T>() : this.GetOrAddComponent<T>();
            action(component);
        }

        /// <summary>Whether the holder is this client's (non AI) player; gives it.</summary>
        protected bool PlayerAccessor(out LocalGameplayPlayer player) => PlayerAccessor(true, out player);

        /// <summary>
        /// Whether the holder is a player (not an AI); when local is set, only this client's player counts.
        /// </summary>
        protected bool PlayerAccessor(bool local, out LocalGameplayPlayer player)
        {
            player = null;
            if (Owner == null || Owner is AIController || (local && !Owner.IsLocal)) return false;
            player = LocalGameplayPlayer.For(Owner);
            return true;
        }

        /// <summary>Runs the action with this client's player, when it holds the role.</summary>
        protected void PlayerAccessor(Action<LocalGameplayPlayer> action)
        {
            if (PlayerAccessor(out LocalGameplayPlayer player)) action(player);
        }

        /// <summary>Runs onAI when an AI holds the role, else otherwise.</summary>
        protected void AIAccessor(Action<AIController> onAI, Action otherwise = null)
        {
            if (Owner is AIController ai) onAI(ai);
            else otherwise?.Invoke();
        }

        /// <summary>Whether the role is online; with mine set, only where this client owns the holder.</summary>
        protected bool NetworkAccessor(bool mine) =>
            PhotonNetwork.IsConnected && (!mine || photonView == null || photonView.IsMine);

        protected void HideEmergencyButtonForGamepad()
        {
            if (!GameManager.Instance.IsGamepadConnected()) return;
            reportButton.gameObject.SetActive(true);
            markButton.gameObject.SetActive(false);
        }

        protected void SetMarkButtonCooldown(float seconds)
        {
            markButton.SetTimer(seconds);
            markButton.StartCooldown(seconds);
        }

        /// <summary>
        /// Each frame, while the holder is local: the report button shows while a body is in reach.
        /// </summary>
        private IEnumerator CheckForInteractables()
        {
            while (true)
            {
                if (reportButton != null && Owner != null)
                    reportButton.gameObject.SetActive(PlayerIsLocal && !Owner.IsDead && BodyInReach());

                yield return null;
            }
        }

        private const float ReportDistance = 2f;

        private bool BodyInReach() => BodyToReport() != null;

        /// <summary>The nearest body in reach, or none.</summary>
        private BodyHandler BodyToReport() => FindObjectsOfType<BodyHandler>()
            .Where(b => Vector2.Distance(b.transform.position, Owner.transform.position) <= ReportDistance)
            .OrderBy(b => Vector2.Distance(b.transform.position, Owner.transform.position)).FirstOrDefault();

        /// <summary>
        /// Each frame: a bomb that reached the holder shows on it, and a holder that lost it hides it.
        /// </summary>
        private IEnumerator CheckForBomb()
        {
            while (true)
            {
                if (bomb != null && Owner != null && bomb.activeSelf != Owner.bombed)
                    bomb.SetActive(Owner.bombed);

                yield return null;
            }
        }

        /// <summary>
        /// A role's message came in: "BatonPass" from this role's player hands the bomb to the named player.
        /// </summary>
        public void OnRoleRpc(string senderId, object[] data)
        {
            if (senderId != PlayerId || data == null || data.Length < 3 || data[0] as string != "BatonPass") return;

            if (PlayableEntity.TryGetEntity(data[2] as string, out PlayableEntity target))
            {
                if (Owner != null) Owner.bombed = false;
                target.bombed = true;
                bombed = false;
                PassBomb(target);
            }
        }
    }
}
