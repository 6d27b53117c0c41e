/*
 * Implements the Mime role with two cloned HUD buttons. One is an ability button 3 units up whose
 * click depends on a small state machine, and the other is a kill button 6 units up that calls the
 * global mime kill. Each round the ability button starts in Mark, where a click marks the eligible
 * entity nearest the mouse. A mark event registered with PlayerManager later switches it to
 * StartMime, whose click sends a start-mime request. FixedUpdate checks every tenth tick whether
 * the mimic source is the local player or has disconnected, and stops miming if so; cooldown
 * replication puts the button back in Mark and restarts its cooldown.
 */
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.PlayerManagers;
using UnityEngine;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.Classic {
    [Preserve]
    [RegisterRole(RoleType.Mime)]
    public partial class Mime : Duck {
        private const float PRE_MIME_DURATION = 5f;
        private const float MIME_DURATION = 10f;
        /// <summary>
        /// FixedUpdate only checks the mimic source when mimeEventTimer is a multiple of this; with
        /// Unity's default 0.02 s fixed timestep that is every 0.2 s.
        /// </summary>
        private const byte NUM_OF_FIXED_UPDATES_PER_MOVEMENT_UPDATE = 10;

        private UICooldownButton mimeButton;
        /// <summary>
        /// Changed only through ChangeMimeButtonState; its zero value is Mark.
        /// </summary>
        private MimeButtonState mimeButtonState;
        private UICooldownButton mimeKillButton;
        /// <summary>
        /// Incremented each fixed tick as a byte, so it wraps from 255 to 0; because 256 is not a
        /// multiple of 10, the checks at 250 and 0 are six ticks apart.
        /// </summary>
        private byte mimeEventTimer;
        /// <summary>
        /// Holds the owner's location while miming and is cleared to null when miming stops.
        /// </summary>
        private string previousRoom;

        public override string Name => "Mime";
        public override string SpotlightText => "I, can mimic!";

        protected override bool CanVent => false;
        protected override bool CanUseSecretPassageways => false;
        public override bool HasSpotlightOverride => false;
        public override int Difficulty => 5;

        public override void Start() {
            base.Start();

            // The ability button is built like the other roles' cloned use buttons: 3 units up,
            // this role's first sprite, and non-interactable at first.
            GameObject mimeButtonObject = Instantiate(HudManager.Instance.UseButton.gameObject, HudManager.Instance.transform, true);
            mimeButtonObject.transform.localPosition = new Vector3(0, 3.0f, 0);
            mimeButtonObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            mimeButtonObject.GetComponent<PassiveButton>().OnClick.RemoveAllListeners();

            UICooldownButton mimeAbilityButton = mimeButtonObject.AddComponent<UICooldownButton>();
            SpriteRenderer[] sprites = GetComponents<SpriteRenderer>();
            SpriteRenderer imageToUse = mimeButtonObject.GetComponent<SpriteRenderer>();
            imageToUse.sprite = sprites[0].sprite;
            mimeButtonObject.SetActive(false);
            mimeButtonObject.SetActive(true);
            mimeAbilityButton.isInteractable = false;

            mimeAbilityButton.OnInteractHandler += OnMimeButtonClick;
            mimeButton = mimeAbilityButton;

            // The kill button sits 6 units up with the HUD kill button's sprite; its
            // interactability is not set here but through SetMimeKillButtonInteractable.
            GameObject mimeKillButtonObject =
                Instantiate(HudManager.Instance.UseButton.gameObject, HudManager.Instance.transform, true);
            mimeKillButtonObject.transform.localPosition = new Vector3(0, 6.0f, 0);
            mimeKillButtonObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            mimeKillButtonObject.GetComponent<PassiveButton>().OnClick.RemoveAllListeners();
            UICooldownButton mimeKillAbilityButton = mimeKillButtonObject.AddComponent<UICooldownButton>();

            var killImageToUse = mimeKillButtonObject.GetComponent<SpriteRenderer>();
            killImageToUse.sprite = HudManager.Instance.KillButton.graphic.sprite;
            mimeKillButtonObject.SetActive(false);
            mimeKillButtonObject.SetActive(true);

            mimeKillAbilityButton.OnInteractHandler += OnMimeKillClick;
            mimeKillButton = mimeKillAbilityButton;
        }

        /// <summary>
        /// Each round returns the ability button to Mark.
        /// </summary>
        public override void OnStartRound() {
            OnStartMimeReady();
        }

        public override void FixedUpdate() {
            base.FixedUpdate();

            // Only on ticks where the counter is a multiple of 10, with a local player and an
            // entity, is the source examined; with no MimicSource the method returns before the
            // increment, so the counter stays put and the check repeats every tick until a source
            // exists.
            if (mimeEventTimer % NUM_OF_FIXED_UPDATES_PER_MOVEMENT_UPDATE == 0 && PlayerControl.LocalPlayer && Entity) {
                if (!MimicSource) return;
                // Stop miming
                if (FollowState == EFollowState.FollowingToMimic || FollowState == EFollowState.Mimicing) {
                    // Miming stops when the source is the local player (matched by friend code) or
                    // has disconnected; the ! operators only silence nullable warnings and add no
                    // runtime checks.
                    if (MimicSource.Player.FriendCode.Equals(GameData.Instance!.LocalPlayer!.Object.FriendCode)) {
                        OnStopMiming();
                    }
                    else if(MimicSource.Data.Disconnected) {
                        OnStopMiming();
                    }
                }
            }

            mimeEventTimer++;
        }

        public override void OnDeath(EDeathReason deathReason = EDeathReason.None) {
            base.OnDeath(deathReason);
            // Both cloned buttons are destroyed after the base death handling.
            Destroy(mimeButton.gameObject);
            Destroy(mimeKillButton.gameObject);
        }

        private void OnMimeButtonClick() {
            if (!CanActivate())
                return;

            // Clicks in any state other than Mark and StartMime do nothing.
            switch (mimeButtonState) {
                case MimeButtonState.Mark:
                    OnMarkButtonClick();
                    break;

                case MimeButtonState.StartMime:
                    OnStartMimeClick();
                    break;
            }
        }

        /// <summary>
        /// Both handled states set a 0.25 s cooldown, record the new state and clear the button's
        /// queues.
        /// </summary>
        private void ChangeMimeButtonState(MimeButtonState newState) {
            switch (newState) {
                case MimeButtonState.Mark:
                    mimeButton.SetCooldown(0.25f, true);
                    mimeButtonState = MimeButtonState.Mark;
                    mimeButton.ClearQueues();
                    break;

                case MimeButtonState.StartMime:
                    mimeButton.SetCooldown(0.25f, true);
                    mimeButtonState = MimeButtonState.StartMime;
                    mimeButton.ClearQueues();
                    break;
            }
        }

        private void OnStartMimeReady() {
            ChangeMimeButtonState(MimeButtonState.Mark);
        }

        /// <summary>
        /// Bots and morphed entities qualify outright. Any other entity must be ready, a different
        /// and living player with data, outside a vent, and pass two checks against the
        /// ILocalsModifier. An invisible target passes the first check only when there is no
        /// modifier, the modifier has no source for it, or the target and source are on different
        /// platforms. Every target must also pass the second check, which needs no modifier or a
        /// platform different from its source.
        /// </summary>
        private bool MarkTargetPredicate(PlayableEntity target) {
            ILocalsModifier oilLocals;
            return target != null && (
                   target.IsBot ||
                   target.IsMorphed || (
                       target.IsReady &&
                       OwnerEntity != null &&
                       target.Player &&
                       target.Player.Data != null &&
                       target != OwnerEntity &&
                       !target.InVent &&
                       target.IsAlive &&
                       (
                           !target.Invisible || (
                               (
                                   !PlayerManager.Instance.TryGetModifier<ILocalsModifier>(out var locals) ||
                                   locals.GetSource(target) == null ||
                                   !PlayerUtilities.CheckSamePlatform(target, locals.GetSource(target))
                               )
                           )
                       ) && (
                           !PlayerManager.Instance.TryGetModifier<ILocalsModifier>(out oilLocals) ||
                           !PlayerUtilities.CheckSamePlatform(target, oilLocals.GetSource(target))
                       )
                   )
               );
        }

        private void OnMarkButtonClick() {
            // With no qualifying entity near the mouse nothing happens; the switch to StartMime is
            // deferred to a callback keyed by the target's friend code, so it happens only when
            // PlayerManager fires that mark event.
            var closestPlayer = PlayerUtilities.GetClosestEntityToMouse(MarkTargetPredicate);
            if (closestPlayer) {
                PlayerManager.Instance.SendMimeMarkReplication(closestPlayer);
                PlayerManager.Instance.RegisterMarkEvent(closestPlayer.Player.FriendCode, () => {
                    ChangeMimeButtonState(MimeButtonState.StartMime);
                });
            }
        }

        private void OnStartMimeClick() {
            if (!CanActivate())
                return;

            // Only sends the start request; no local state changes here.
            PlayerManager.Instance.SendStartMimeReplication();
		}

        public void OnStartMiming(string followingPlayer) {
            // Records the room, restarts the tick counter so the next FixedUpdate runs the source
            // check, and gives the kill button a 1 s cooldown.
            previousRoom = OwnerEntity.LocalLocation;
            mimeEventTimer = 0;
            mimeKillButton.SetCooldown(1f, true);
            // The outline sprite is loaded by resource name from the followed player's colour id,
            // with ids outside 0–17 falling back to red; the friend-code lookup must find an
            // entity or reading Player fails.
            mimeKillButton.outline.sprite =
                ResourceUtilities.LoadSprite(
                    PlayerManager.Instance.GetPlayableEntityFromPlayerControlFriendCode(followingPlayer).Player.Data
                        .DefaultOutfit.ColorId switch {
                        0 => "Zeta.assets.RedMimicActive.png",
                        1 => "Zeta.assets.BlueMimicActive.png",
                        2 => "Zeta.assets.GreenMimicActive.png",
                        3 => "Zeta.assets.PinkMimicActive.png",
                        4 => "Zeta.assets.OrangeMimicActive.png",
                        5 => "Zeta.assets.YellowMimicActive.png",
                        6 => "Zeta.assets.BlackMimicActive.png",
                        7 => "Zeta.assets.WhiteMimicActive.png",
                        8 => "Zeta.assets.PurpleMimicActive.png",
                        9 => "Zeta.assets.BrownMimicActive.png",
                        10 => "Zeta.assets.CyanMimicActive.png",
                        11 => "Zeta.assets.LimeMimicActive.png",
                        12 => "Zeta.assets.MaroonMimicActive.png",
                        13 => "Zeta.assets.RoseMimicActive.png",
                        14 => "Zeta.assets.BannaMimicActive.png",
                        15 => "Zeta.assets.GrayMimicActive.png",
                        16 => "Zeta.assets.TanMimicActive.png",
                        17 => "Zeta.assets.CoralMimicActive.png",
                        _ => "Zeta.assets.RedMimicActive.png",
                    });
            ChangeMimeButtonState(MimeButtonState.Miming);
        }

        public void OnStopMiming() {
            // Clears the room locally and leaves the rest of stopping to the replicated stop
            // message.
            previousRoom = null;
            PlayerManager.Instance.SendStopMimeReplication();
        }

        public void OnMimeKillClick() {
            // No target is chosen here; the kill is handled entirely by
            // PlayerManager.GlobalMimeKill.
            PlayerManager.Instance.GlobalMimeKill();
        }

        /// <summary>
        /// Sets only the kill button's cooldown to the given value.
        /// </summary>
        public void SetMimeKillButtonTarget(float cooldown) {
            mimeKillButton.SetCooldown(cooldown);
        }

        public void SetMimeKillButtonInteractable(bool interactable) {
            mimeKillButton.isInteractable = interactable;
        }

        public override void OnReplication(params string[] replicationData) {
            // Element [0] is the message key; a cooldown message carries the seconds at [1] and
            // the owner's friend code at [2], messages for other owners are ignored, and one with
            // fewer than three elements throws.
            switch (replicationData[0]) {
                case ReplicationKeys.CooldownReplicationKey:
                    if (replicationData[2] != OwnerEntity.Player.FriendCode) {
                        return;
                    }
                    // The seconds are read in the invariant culture, as network data is written;
                    // text that is not a number throws an exception.
                    float cooldown = float.Parse(replicationData[1], System.Globalization.CultureInfo.InvariantCulture);
                    // Returning to Mark sets a 0.25 s cooldown first, which the replicated value
                    // then replaces.
                    OnStartMimeReady();
                    mimeButton.isCoolingDown = true;
                    mimeButton.CooldownInSeconds = cooldown;
                    mimeButton.ResetCooldown(cooldown);
                    break;
            }
        }

        /// <summary>
        /// True in both follow phases, the same test FixedUpdate uses before stopping.
        /// </summary>
        public bool isMiming() {
            return FollowState == EFollowState.FollowingToMimic || FollowState == EFollowState.Mimicing;
        }

        /// <summary>
        /// Stored as a byte; Mark is 0, so a new Mime starts in Mark even before any round begins.
        /// </summary>
        private enum MimeButtonState : byte {
            Mark = 0,
            StartMime = 1,
            Miming = 2
        }
    }
}
