/*
 * Implements the Morphling role with one cloned HUD button that switches between taking on a
 * sampled player's outfit and clearing it. The state field links three paths: Update snaps to the
 * entity nearest the mouse and records it as the sample, OnMorph morphs or unmorphs on click, and
 * replicated morph messages store a sample and reset to NoSample. Cooldown replication for this
 * owner restarts the button's cooldown, and death destroys the button.
 */
using System.Linq;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.PlayerManagers;
using UnityEngine;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.Classic {
    [Preserve]
    [RegisterRole(RoleType.Morphling)]
    public partial class Morphling : Duck {
        private UICooldownButton button;
        /// <summary>
        /// Read and written by Update, OnMorph, OnMorphReady and replication; any value other than
        /// HasSample lets Update take a new sample.
        /// </summary>
        private MorphButtonState state;
        /// <summary>
        /// Set by Update, OnMorph and morph replication; Update sets it to null on any frame where
        /// no entity is found near the mouse.
        /// </summary>
        public PlayableEntity sampledPlayer;

        public override string Name => "Morphling";
        public override string SpotlightText => "I can pose as someone else!";

        public override bool HasSpotlightOverride => false;
        protected override bool CanVent => false;
        protected override bool CanUseSecretPassageways => false;
        /// <summary>
        /// A new Color32 at full opacity (byte.MaxValue) on each read; Start stores it as
        /// OriginalStartColor.
        /// </summary>
        public override Color Color => new Color32(79, 110, 79, byte.MaxValue);
        public override int Difficulty => 5;

        public override void Start() {
            base.Start();

            GameObject buttonObject = Instantiate(HudManager.Instance.UseButton.gameObject, HudManager.Instance.transform, true);
            buttonObject.transform.localPosition = new Vector3(0, 3.0f, 0);
            buttonObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            buttonObject.GetComponent<PassiveButton>().OnClick.RemoveAllListeners();
            UICooldownButton morphlingButton = buttonObject.AddComponent<UICooldownButton>();

            SpriteRenderer[] sprites = GetComponents<SpriteRenderer>();
            SpriteRenderer imageToUse = buttonObject.GetComponent<SpriteRenderer>();
            imageToUse.sprite = sprites[0].sprite;

            buttonObject.SetActive(false);
            buttonObject.SetActive(true);
            morphlingButton.isInteractable = false;

            morphlingButton.OnInteractHandler += OnMorph;
            button = morphlingButton;
            
            OriginalStartColor = Color;
        }

        public override void Update() {
            base.Update();

            if (!OwnerEntity)
                return;

            // Any entity other than the owner qualifies here, without the Scientist and
            // closest-player exclusions that OnMorph applies.
            var sample = PlayerUtilities.GetClosestEntityToMouse(x => x != OwnerEntity);
            if (sample == null)
            {
                sampledPlayer = null;
                return;
            }

            // While not holding a sample, the owner snaps to the sample, replicates it and
            // switches to HasSample. After that, later frames leave sampledPlayer alone unless no
            // entity is found.
            if (state != MorphButtonState.HasSample) {
                OwnerEntity.Player.NetTransform.SnapTo(sample.Player.transform.position);
                PlayerManager.Instance.SendMorphlingReplication(OwnerEntity, sample);
                state = MorphButtonState.HasSample;
                sampledPlayer = sample;
            }
        }

        public override void OnReplication(params string[] replicationData) {
            // Both keys compare a friend code with the owner's and ignore other owners: cooldown
            // messages carry it at [2], and morph messages carry it at [1] with the sampled
            // player's friend code at [2].
            switch (replicationData[0]) {
                case ReplicationKeys.CooldownReplicationKey:
                    if (replicationData[2] != OwnerEntity.Player.FriendCode) {
                        return;
                    }
                    float cooldown = float.Parse(replicationData[1], System.Globalization.CultureInfo.InvariantCulture);
                    button.isCoolingDown = true;
                    button.CooldownInSeconds = cooldown;
                    button.ResetCooldown(cooldown);
                    break;
                case ReplicationKeys.MorphlingReplicationKey:
                    if (replicationData[1] != OwnerEntity.Player.FriendCode) {
                        return;
                    }
                    // An unknown friend code leaves sampledPlayer null, logs, and returns without
                    // changing state; otherwise the state becomes NoSample, so the next click
                    // takes a fresh sample instead of unmorphing.
                    sampledPlayer =
                        PlayerManager.Instance
                            .GetPlayableEntityFromPlayerControlFriendCode(replicationData[2]);
                    if (sampledPlayer == null)
                    {
                        ZeroUtilities.LogMessage("NULL MORPH");
                        return;
                    }
                    state = MorphButtonState.NoSample;
                    break;
            }
        }

        private void OnMorph() {
            if (!CanActivate()) {
                return;
            }

            switch (state) {
                case MorphButtonState.NoSample:
                    // A click in NoSample picks the nearest entity to the mouse that is not the
                    // owner, not listed by player id in Scientist.Scientists, and not the owner's
                    // ClosestPlayer; with none, nothing happens.
                    var sample = PlayerUtilities.GetClosestEntityToMouse(x =>
                        x != OwnerEntity && !Classic.Scientist.Scientists.Any(z => z == x.Player.PlayerId)
                        && x != PlayerManager.Instance.GetModdedPlayerById(OwnerEntity.ClosestPlayer));
                    
                    if (sample == null) {
                        return;
                    }

                    OwnerEntity.Player.NetTransform.SnapTo(sample.Player.transform.position);
                    PlayerManager.Instance.SendMorphlingReplication(OwnerEntity, sample);
                    state = MorphButtonState.HasSample;
                    sampledPlayer = sample;
                    // Applies the sample's outfit with a 0 argument and the sample's object name.
                    OwnerEntity.SetOutfit(sample, 0f, sample.Player.name);
                    break;
                case MorphButtonState.HasSample:
                    // A click in HasSample clears the outfit and returns to NoSample.
                    OwnerEntity.ClearOutfit();
                    state = MorphButtonState.NoSample;
                    break;
            }
        }

        private void OnMorphReady() {
            // Resets to NoSample when there is no sample or the morph timer is under one
            // millisecond, but clears the outfit only if the timer is at least one millisecond.
            // For example, NoSample with a 5 s timer clears the outfit, while HasSample with a
            // timer of 0 only resets the state.
            if (state != MorphButtonState.HasSample || OwnerEntity.MorphTimer < Constants.ONE_MILLISECOND) {
                if(OwnerEntity.MorphTimer >= Constants.ONE_MILLISECOND)
                    OwnerEntity.ClearOutfit();
                state = MorphButtonState.NoSample;
            }
        }

        public override void OnDeath(EDeathReason deathReason = EDeathReason.None) {
            base.OnDeath(deathReason);
            Destroy(button.gameObject);
        }
    }
}
