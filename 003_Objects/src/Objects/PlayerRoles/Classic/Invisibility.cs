/*
 * Runs the invisibility role, a Duck with a cooldown button that makes its owner invisible for 5.5
 * s. A click while state is READY moves it to SEARCHING, hides the owner, sets normal collision
 * and turns on dark vision. Update watches the end time and calls OnInvisibilityReady, which
 * undoes all of this and shows a 15 s countdown. An OnDeath that is neither a kill by the killer
 * role's owner nor an ejection does not call the base. The owner instead takes the killer's
 * colour, faction and morph.
 */
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.PlayerManagers;
using Objects.UI;
using UnityEngine;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.Classic
{
    [Preserve]
    [RegisterRole(RoleType.Invisibility)]
    public partial class Invisibility : Duck
    {
        #region Fields

        private UICooldownButton invisibilityButton;
        /// <summary>
        /// READY means a click is accepted. SEARCHING means invisibility is active and Update is
        /// waiting for invisibilityEndTime.
        /// </summary>
        private MorphButtonState state;
        private float invisibilityEndTime;
        
        #endregion

        #region Properties

        public override string Name => Language.Instance.GetString(LocalizationKeys.INVISIBILITY_TITLE);
        public override string SpotlightText => Language.Instance.GetString(LocalizationKeys.INVISIBILITY_DESCRIPTION);
        public override bool HasSpotlightOverride => false;
        protected override bool CanVent => false;
        protected override bool CanUseSecretPassageways => false;
        public override int Difficulty => DifficultyByRole.Invisibility;
        
        #endregion
        
        #region Callbacks
        
        /// <inheritdoc cref="Role.Start" />
        public override void Start()
        {
            base.Start();
            
            this.invisibilityButton = InGamePanel.Instance.EnableCooldownButton();
            this.invisibilityButton.ButtonImage.sprite = ObjectsManager.Instance.Sprite_InvisibilityButton;
            this.invisibilityButton.Image.sprite = ObjectsManager.Instance.Sprite_InvisibilityButton;
            invisibilityButton.OnClick.AddListener(OnInvisibilityClick);
            
            // The owner can see in darkness whenever this role is active, not only while
            // invisible.
            Owner.SetRoleCanSeeInDarkness(true);
        }

        /// <inheritdoc cref="Role.Update" />
        public override void Update()
        {
            // OnInvisibilityReady is called once, on the first frame after the 5.5 s of
            // invisibility have passed, and it sets the state back to READY.
            if (state == MorphButtonState.SEARCHING && Time.time >= invisibilityEndTime) OnInvisibilityReady();
        }

        /// <inheritdoc cref="Role.OnStartRound" />
        public override void OnStartRound()
        {
            base.OnStartRound();

            invisibilityButton.SetColor(PlayerRoleColor);
            StartCoroutine(
                    this.Owner.GenerateRoundTime(15f, time =>
                    {
                        // CeilToInt shows whole seconds rounded up, so at 0.2 s elapsed the label
                        // reads 15.
                        invisibilityButton.Text.text = Mathf.CeilToInt(15f - time).ToString();
                        invisibilityButton.StartDurationCooldown(15f - time);
                    })
                );
            StartCoroutine(Owner.Kill.StartCooldown());
        }
        
        private void OnInvisibilityClick()
        {
            // Clicks during invisibility are ignored, which prevents a second 5.5 s timer from
            // overlapping the first.
            if (state != MorphButtonState.READY) return;
            state = MorphButtonState.SEARCHING;
            invisibilityEndTime = Time.time + 5.5f;

            invisibilityButton.StopCooldown();

            // Alpha 0 hides the owner, and the collision mode changes for as long as the
            // invisibility lasts.
            Owner.ServerSetPlayerAlpha(0);
            Owner.SetCollisionNormal();

            invisibilityButton.SetColor(Color.white);
            StartCoroutine(Owner.GenerateRoundTime(5.5f, time =>
            {
                invisibilityButton.Text.text = Mathf.RoundToInt(5.5f - time).ToString();
                invisibilityButton.StartDurationCooldown(5.5f - time);
            }));
            StartCoroutine(CooldownTimer(5.5f));
            
            Owner.ServerSetPlayerDarkVision(true, false, false);
            UpdatePlayerDarkVision(Owner, true);

            // The mask padding is driven by the cooldown's Remaining value, so the button image
            // shrinks vertically as the 5.5 s go by.
            this.invisibilityButton.Image.rectMask.padding = new Vector4(0f, 0f, 0f, 1f);
            StartCoroutine(
                    CooldownManager.BuildCooldown(5.5f, cooldown =>
                    {
                        invisibilityButton.Image.rectMask.padding = new Vector4(
                                                                       0f,
                                                                       1 - cooldown.Remaining,
                                                                       0f,
                                                                       cooldown.Remaining
                                                                   );
                    })
                );
        }
        
        private void OnInvisibilityReady()
        {
            state = MorphButtonState.READY;

            foreach (PlayableEntity player in EntityHandler.GetAlivePlayers())
            {
                // Each alive player who is not hidden gets HangerCoroutine(1f) when the
                // invisibility ends.
                if (player.IsHidden) continue;
                
                player.HangerCoroutine(1f);
            }

            Owner.RestorePlayerAlpha();

            this.Owner.SetCollisionSmall();
            
            Owner.ServerSetPlayerDarkVision(false, false, false);
            UpdatePlayerDarkVision(Owner, false);

            invisibilityButton.SetColor(PlayerRoleColor);
            StartCoroutine(Owner.GenerateRoundTime(15f, time =>
            {
                // RoundToInt is used here, unlike the CeilToInt in OnStartRound; it rounds halves
                // to even, so 14.5 s left shows 14.
                invisibilityButton.Text.text = Mathf.RoundToInt(15 - time).ToString();
                invisibilityButton.StartDurationCooldown(15 - time);
            }));
            
            AudioManager.Instance.Play(ESoundSFX.Bling);
        }
        
        #endregion

        #region Methods

        /// <inheritdoc cref="Role.OnDeath" />
        public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
        {
            // Only a kill by the killer role's owner or an ejection ends this role through the
            // base death handling.
            if ((deathReason == EDeathReason.WasKilled && Owner == KillerRole.Owner) ||
                deathReason == EDeathReason.WasEjected)
            {
                base.OnDeath(deathReason);
                return;
            }
            
            Overlays.Instance.Display(Language.Instance.GetString(LocalizationKeys.INVISIBILITY_MORPH_MESSAGE),
                                      false);

            // In any other case the owner survives and is disguised: it wears a generic outfit in
            // the killer's colour and its faction becomes Killer.
            Owner.ChangeMorphOutfit(Outfit.GenericOutfit(killerRole.Color));
            FactionByRole = FactionByRole.Killer;

            ServiceLocator.Resolve<RoleDescriptionManager>().ChangeRoleInfos(Owner, this, killerRole);

            Owner.ChangeMorph(killerRole, false);
            // Alive players flagged IsRecentlyInvisible do not receive the updated role info.
            foreach (PlayableEntity player in EntityHandler.GetAlivePlayers().Where(player => !player.IsRecentlyInvisible))
            {
                player.SyncRolesInfo(Owner, player.GetRoleInfoForPlayer(Owner, killerRole), true);
            }
        }
        #endregion
    }
}
