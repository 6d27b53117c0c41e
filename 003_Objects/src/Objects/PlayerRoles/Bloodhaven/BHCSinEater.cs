/*
 * Bloodhaven role, derived from Duck, that on the owning client drives an artifact gauge and an
 * Expel Souls ability button. Start fetches the shared UI and range list only when
 * photonView.IsMine, so the methods that use those references depend on that setup. A press steps
 * ExpelSoulsState: from None to Start, which runs a cast timer coroutine, or straight to Use; a
 * press during Start cancels; a press during Use ends and resets to None. The gauge is set full at
 * start and on becoming corrupted.
 */
using System.Collections;
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.MapManagers;
using Managers.PlayerManagers;
using Objects.Environment;
using Objects.PlayerRoles.Classic;
using Photon.Pun;
using Photon.Realtime;
using Photon.Voice.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.Scripting;
using Managers;

namespace Objects.PlayerRoles.Bloodhaven
{
    [Preserve]
    [RegisterRole(RoleType.BHCSinEater)]
    public partial class BHCSinEater : Duck, ICorruptionRole {

        /// <summary>
        /// Denominator of the gauge: SetArtifactAbsorbed(10) fills it to 1 and shows "10/10".
        /// </summary>
        private const int MAX_ARTIFACTS_ABSORBED = 10;

        /// <summary>
        /// Cast length in seconds; the countdown shows 8 on the first frame, then counts down to 0.
        /// </summary>
        private const float EXPEL_SOULS_CAST_DURATION = 8f;
        private const byte EXPEL_SOULS_DECAY_RATE = 10;

        private ExpelSoulsState expelSoulsState = ExpelSoulsState.None;

        #region Abilities
        private Handlers.GameHandlers.PlayerHandlers.UIGaugeButton artifactGaugeButton;
        private Handlers.GameHandlers.PlayerHandlers.UIButton expelSoulsButton;
        private TMP_Text expelSoulsCastTimeText;

        /// <summary>
        /// Set from the map's ExpelSouls ability range in Start; CheckForTargetsOnExpelSouls adds
        /// to it.
        /// </summary>
        private List<Handlers.GameHandlers.PlayerHandlers.PlayableEntity> playersInRange;

        private Coroutine expelSoulsCastTimeCoroutine;
        private Coroutine expelSoulsTargetingCoroutine;

        private bool blockTargetting = false;
        #endregion

        #region Role Mechanics
        public override string Name {
            get {
                return "BH_Role_Sin_Eater_Name".Language();
            }
        }

        public override string SpotlightText {
            get {
                return "BH_Role_Sin_Eater_Spotlight".Language();
            }
        }

        public override bool HasSpotlightOverride => false;

        public override string EjectionText {
            get {
                return "BH_Role_Sin_Eater_Ejection".Language();
            }
        }

        public override int Difficulty {
            get {
                return 25;
            }
        }
        #endregion

        #region Overrides
        public override void Start() {
            base.Start();

            if (photonView.IsMine) {

                this.artifactGaugeButton = GameplayManager.Instance.campfire.artifactGaugeButton;

                // A missing "ExpelSouls" key in the map's range dictionary throws here, so the map
                // must define that range for this role.
                this.playersInRange = MapManager.Instance.currentMap.PlayerAbilityRanges["ExpelSouls"].playersInRange;

                this.expelSoulsButton = GameplayManager.Instance.gameHandlers.playerHandlers.uiAbilityButtons["ExpelSouls"];

                // includeInactive finds the text even while it is hidden; it is then hidden until
                // a cast starts.
                var TMP = this.expelSoulsButton.GetComponentInChildren<TMP_Text>(includeInactive: true);
                this.expelSoulsCastTimeText = TMP;
                this.expelSoulsCastTimeText.gameObject.SetActive(value: false);

                // The input action and the button click both lead to OnExpelSouls, so a key press
                // and a tap take the same state step.
                this.InputManager.RegisterAction(PlayerAction.UseAbility_1, this.expelSoulsButton.Button);
                this.expelSoulsButton.Button.onClick.AddListener(this.OnExpelSouls);

                this.SetMaxArtifacts();
            }
        }

        public override void OnStartRound() {
            base.OnStartRound();
        }

        public override void OnMeetingStart(string reporter = null) {
            base.OnMeetingStart(reporter);
        }

        public override void OnDeath(EDeathReason deathReason = EDeathReason.None) {
            base.OnDeath(deathReason);

            // An ejected player keeps both buttons visible; any other death hides them.
            if (photonView.IsMine && !this.HasStatus(StatusType.Ejected)) {
                this.artifactGaugeButton.gameObject.SetActive(value: false);
                this.expelSoulsButton.gameObject.SetActive(value: false);
            }
        }
        #endregion

        #region Role Specific

        /// <summary>
        /// The corruption increase is passed through as-is to AddAdditionalArtifactCollected.
        /// </summary>
        public void OnArtifactCollected(int corruptionIncrease) {
            this.AddAdditionalArtifactCollected(corruptionIncrease);
        }

        public void OnBecomeCorrupted() {
            this.SetMaxArtifacts();
        }

        public void OnCorruptSomeone(Handlers.GameHandlers.PlayerHandlers.PlayableEntity otherPlayer) {
        }

        public void SetMaxArtifacts() {
            this.SetArtifactAbsorbed(MAX_ARTIFACTS_ABSORBED);
        }

        public void OnExpelSoulsEnd() {
            this.ResetExpelSouls();
        }

        public void OnExpelSoulsExpired() {
            this.ResetExpelSouls();
        }

        /// <summary>
        /// Runs each frame of the cast timer; a non-interactable button is left untouched.
        /// </summary>
        private void OnExpelSoulsReady() {

            if (!this.expelSoulsButton.Button.IsInteractable())
                return;

            Color expelSoulsButtonColor = this.expelSoulsButton.color;

            // While not on cooldown the button's stored color is reapplied, and outside Start and
            // Use its label becomes "1" when the cast-time setting is 0 and "0" otherwise.
            if (!GameplayManager.Instance.IsLocalAbilityOnCooldown(this.expelSoulsButton.Button)) {
                this.expelSoulsButton.SetColor(expelSoulsButtonColor);

                if (this.expelSoulsState != ExpelSoulsState.Start && this.expelSoulsState != ExpelSoulsState.Use) {
                    this.expelSoulsButton.SetText(GameplayManager.Instance.gameHandlers.playerHandlers.settings.AbilityCastTimeSetting.Value == 0 ? "1" : "0");
                }
            }
        }

        private void OnExpelSouls() {

            if (this.expelSoulsState == ExpelSoulsState.None) {

                // The setting may be missing, leaving castTime null.
                int? castTime = GameplayManager.Instance.gameHandlers.playerHandlers.settings.AbilityCastTimeSetting?.Value;

                // A null castTime passes this test, since null != 0 is true, and the next line
                // maps null to Use. Example: a setting of 3 gives Start; 0 or a negative value
                // gives Use. The cast always lasts EXPEL_SOULS_CAST_DURATION, whatever the
                // setting's value.
                if (castTime != 0)
                {
                    this.ChangeExpelSoulsState(castTime == null ? ExpelSoulsState.Use : (castTime > 0 ? ExpelSoulsState.Start : ExpelSoulsState.Use));
                }
                else
                {
                    this.ChangeExpelSoulsState(ExpelSoulsState.Use);
                }
            }
            else if (this.expelSoulsState == ExpelSoulsState.Start) {
                // A second press during the cast cancels it and returns to None.
                this.ResetExpelSouls();
            }
            else if (this.expelSoulsState == ExpelSoulsState.Use) {
                // End is handled in ChangeExpelSoulsState, which resets back to None.
                this.ChangeExpelSoulsState(ExpelSoulsState.End);
            }
        }

        private void SetArtifactAbsorbed(int value) {
            // Multiplying by 1f forces float division: 4 gives 0.4, where integer division would
            // give 0.
            this.artifactGaugeButton.filler.fillAmount = 1f * value / MAX_ARTIFACTS_ABSORBED;
            this.artifactGaugeButton.Text.text = value.ToString() + "/" + MAX_ARTIFACTS_ABSORBED.ToString();
        }

        private void ChangeExpelSoulsState(ExpelSoulsState state) {

            // The state is stored before the branches below run, so handlers such as
            // ResetExpelSouls can overwrite it afterward.
            this.expelSoulsState = state;

            if (state == ExpelSoulsState.Start) {
                this.expelSoulsButton.Button.image.color = new Color(1f, 1f, 1f, 0.75f);
                StartExpelSoulsCastTimer();
            }
            else if (state == ExpelSoulsState.Use) {
                // Only a non-owning instance hides the button here; the owner's button stays as it
                // is.
                if (!this.photonView.IsMine) {
                    this.expelSoulsButton.gameObject.SetActive(value: false);
                }
            }
            else if (state == ExpelSoulsState.End) {
                this.OnExpelSoulsEnd();
            }
            else if (state == ExpelSoulsState.Expired) {

                this.OnExpelSoulsExpired();
            }
        }
        
        private void StartExpelSoulsCastTimer() {
            // The coroutine runs on the GameHandlers object rather than on this role, so
            // ResetExpelSouls must stop it through that same object.
            this.expelSoulsCastTimeCoroutine = GameplayManager.Instance.gameHandlers.GameHandlers.StartCoroutine(this.ExpelSoulsCastTimeCoroutine(EXPEL_SOULS_CAST_DURATION));
        }

        private IEnumerator ExpelSoulsCastTimeCoroutine(float duration) {

            float timeLeft = duration;

            this.expelSoulsCastTimeText.gameObject.SetActive(value: true);

            while (timeLeft > 0f) {

                this.OnExpelSoulsReady();

                this.expelSoulsCastTimeText.color = this.expelSoulsButton.color;
                // Casting to int truncates: 7.9 seconds left shows "7".
                this.expelSoulsCastTimeText.text = ((int)timeLeft).ToString();
                timeLeft -= Time.deltaTime;
                yield return null;
            }

            // When the timer runs out the ability moves to Use, the countdown is hidden and the
            // button's full alpha is restored after the 0.75 dimming set in Start.
            this.ChangeExpelSoulsState(ExpelSoulsState.Use);

            this.expelSoulsCastTimeText.gameObject.SetActive(value: false);

            this.expelSoulsButton.Button.targetGraphic.color = new Color(1f, 1f, 1f, 1f);
        }

        private void ResetExpelSouls() {

            // The handle is cleared so a later reset does not stop the same coroutine again.
            if (this.expelSoulsCastTimeCoroutine != null) { 
                GameplayManager.Instance.gameHandlers.GameHandlers.StopCoroutine(this.expelSoulsCastTimeCoroutine);
                this.expelSoulsCastTimeCoroutine = null;
            }

            this.expelSoulsCastTimeText.gameObject.SetActive(value: false);

            this.expelSoulsButton.Button.targetGraphic.color = new Color(1f, 1f, 1f, 1f);

            // The state is set directly, not through ChangeExpelSoulsState, so no state handlers
            // run.
            this.expelSoulsState = ExpelSoulsState.None;
        }

        private IEnumerator CheckForTargetsOnExpelSouls() {

            // While the cast is in Start, the local player and every entry in AllPlayers are
            // checked every 0.15 seconds, and each match is appended to playersInRange.
            while (this.expelSoulsState == ExpelSoulsState.Start) {

                if (this.ExpelSoulsPredicate(PlayerManager.Instance.LocalPlayer)) {
                    this.playersInRange.Add(PlayerManager.Instance.LocalPlayer);
                }

                foreach (KeyValuePair<Player, Handlers.GameHandlers.PlayerHandlers.PlayableEntity> player in PlayerManager.Instance.AllPlayers) {

                    if (this.ExpelSoulsPredicate(player.Value)) {
                        this.playersInRange.Add(player.Value);
                    }
                }

                yield return new WaitForSeconds(0.15f);
            }

            yield break;
        }

        /// <summary>
        /// Rejects a null, dead or ejected target or one with a disabled collider; past those
        /// checks the result depends only on the local player existing and not being targetable,
        /// not on the target.
        /// </summary>
        private bool ExpelSoulsPredicate(Handlers.GameHandlers.PlayerHandlers.PlayableEntity target) {
            if (target == null) {
                return false;
            }

            if (target.isDead) {
                return false;
            }

            if (target.HasStatus(StatusType.Ejected)) {
                return false;
            }

            if (!target.Collider.enabled) {
                return false;
            }

            if (PlayerManager.Instance.LocalPlayer != null) {
                if (!PlayerManager.Instance.LocalPlayer.isTargetable) {
                    if (this.gameObject != null) {
                        return true;
                    }
                }
            }

            return false;
        }
        #endregion

        public enum ExpelSoulsState {
            None = 0,
            Start = 1,
            Use = 2,
            End = 3,
            Expired = 4
        }
    }
}
