/*
 * Runs the lobbyist, a Goose killer role whose kill button is charged by the votes it receives in
 * meetings. OnReceiveVotes turns each vote count into progress of at least one point. Below
 * totalVotesNeeded, it lights stars and the kill-search radius; at the threshold,
 * SetKillButtonCount arms the button. An armed button counts down about 18 s and then resets
 * itself. OnKillClick filters targets with KillTargetPredicate, kills at once when there is a
 * single target, and starts an interactive search when there are more. OnReplication applies
 * remote button counts and the activation of the kill button.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.PlayerManagers;
using Objects.UI;
using UnityEngine;
using UnityEngine.Scripting;
using UnityEngine.UI;

namespace Objects.PlayerRoles.Classic
{
    [Preserve]
    [RegisterRole(RoleType.Lobbyist)]
    public partial class Lobbyist : Goose, IKillerRole
    {
        #region Constants
        
        /// <summary>
        /// Default threshold for arming the kill button; SetTotalVotesNeeded can replace it.
        /// </summary>
        private const byte DEFAULT_VOTES_NEEDED = 4;

        #endregion
        
        #region Fields

        private UICooldownButton killButton;
        /// <summary>
        /// The kill button starts out usable, but the first vote below the threshold disables it
        /// until SetKillButtonCount arms it again.
        /// </summary>
        private bool killButtonActive;
        private int currentKillButtonCount;
        private int totalVotesNeeded;
        
        #endregion
        
        #region Properties

        public override string Name => Language.Instance.GetString(LocalizationKeys.TROUBLE_MAKER_TITLE);
        public override string SpotlightText => Language.Instance.GetString(LocalizationKeys.TROUBLE_MAKER_DESCRIPTION);
        public override int Difficulty => DifficultyByRole.Lobbyist;
        
        #endregion

        #region Callbacks

        /// <inheritdoc cref="Goose.Start" />
        public override void Start()
        {
            base.Start();

            killButtonActive = true;
            currentKillButtonCount = 0;
            totalVotesNeeded = DEFAULT_VOTES_NEEDED;
            
            this.killButton = InGamePanel.Instance.EnableCooldownButton();
            this.killButton.ButtonImage.sprite = ObjectsManager.Instance.Sprite_KillButton;
            this.killButton.Image.sprite = ObjectsManager.Instance.Sprite_KillButton;

            this.killButton.OnClick.AddListener(OnKillClick);
        }
        
        /// <inheritdoc cref="Goose.OnDeath" />
        public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
        {
            // The visualizer coroutine is stopped before the base death handling, so it does not
            // keep running for a dead owner.
            if (ToggleVisualizerCoroutine is not null)
            {
                StopCoroutine(ToggleVisualizerCoroutine);
                ToggleVisualizerCoroutine = null;
            }

            base.OnDeath(deathReason);
        }
        
        /// <inheritdoc cref="Goose.OnReceiveVotes" />
        public override void OnReceiveVotes(int voteCount)
        {
            // −1 is handed to the base as is and never counts toward the kill.
            if (voteCount == -1)
            {
                base.OnReceiveVotes(-1);
                return;
            }
            
            // Votes are ignored while the owner is dead, or while it is AFK during an open
            // meeting.
            if ((MeetingHandler.Instance.IsRepOpen && Owner.Data.AFKStatus) || Owner.Data.IsDead) return;

            // Each batch adds ceil(votes / 3), but at least 1. Example: 5 votes add 2, 1 vote adds
            // 1, and 0 votes still add 1.
            int amount = (int)Mathf.Clamp(Mathf.CeilToInt((float)voteCount / 3), 1, Mathf.Infinity);
            _votesReceived += amount;
            
            // Runs only while the threshold is not reached. The visual updates wait one frame, and
            // the stars wait a second frame.
            IEnumerator EnumerateKills()
            {
                yield return null;
                
                killButton.Image.fillMethod = Image.FillMethod.Vertical;

                killButton.Image.fillOrigin = (int)Image.OriginVertical.Bottom;
                killButton.TitleText.text = Language.Instance.GetString(
                                                LocalizationKeys
                                                   .TROUBLE_MAKER_KILL);

                // The kill button is shown empty and cannot be clicked while votes are still being
                // collected.
                killButton.Image.fillAmount = 0f;
                killButton.Image.raycastTarget = false;
                killButtonActive = false;
                
                killButton.Text.text = $"{GetVotesRemainingForKill()}";
                
                // The kill-search radius appears once a quarter of the threshold is reached. With
                // the default 4 that is 1 point, so any progress shows it.
                float visualizeLimit = Mathf.CeilToInt(totalVotesNeeded / 4f);
                if (_votesReceived > 0)
                {
                    AudioManager.Instance.Play(ESoundSFX.Bling);
                    if (colliderOnly)
                    {
                        if (_votesReceived >= visualizeLimit)
                        {
                            killSearch.SetActive(true);
                            colliderOnly = false;
                        }
                    }
                    else if (killSearch.activeSelf &&
                             killSearchAnimation.Type == KillingRadiusAnimation.AnimationType.Idling)
                    {
                        killSearchAnimation.PerformAnimation(KillingRadiusAnimation.AnimationType.Exhale);
                    }
                }
                
                yield return null;
                
                // Example with a threshold of 4: 2 points give a ratio of 0.5, which lights stars
                // 1 and 2; star 0 needs 0.75, that is 3 points.
                float votesRatio = (float)_votesReceived / totalVotesNeeded;
                if (votesRatio >= 0.75f)
                    killStars[0].GetComponent<SpriteRenderer>().sprite = ObjectsManager.Instance.Star_Light;
                if (votesRatio >= 0.5f)
                    killStars[1].GetComponent<SpriteRenderer>().sprite = ObjectsManager.Instance.Star_Light;
                if (votesRatio >= 0.25f)
                    killStars[2].GetComponent<SpriteRenderer>().sprite = ObjectsManager.Instance.Star_Light;
                
                if (_votesReceived < totalVotesNeeded)
                {
                    StartCoroutine(
                            KillSearchManager.CorpseSkipper(killStars.Select(g => g.transform).ToFunctionalArray())
                        );
                }
            }
            
            // Progress below the threshold only updates the visuals. Reaching or passing it skips
            // them and arms the button right away.
            if (_votesReceived < totalVotesNeeded)
            {
                StartCoroutine(EnumerateKills());
                return;
            }

            killButton.Text.text = "0";

            // Fix any visuals
            colliderOnly = true;
            // The search radius is hidden and set back to idling before the button is armed.
            killSearch.SetActive(false);
            
            killSearchAnimation.PerformAnimation(KillingRadiusAnimation.AnimationType.Idling);

            // Setup the kill button
            SetKillButtonCount(totalVotesNeeded);
        }

        /// <inheritdoc cref="Role.OnStartRound" />
        public override void OnStartRound()
        {
            base.OnStartRound();
            
            InGamePanel.Instance.DisableCooldownButton(true);
            Overlays.Instance.Display(Language.Instance.GetString(LocalizationKeys.COVET_INTRO), false);
        }
        
        /// <inheritdoc cref="Role.OnReplication" />
        public override void OnReplication(params string[] replicationData)
        {
            // The base handler is not called here; the RPC id is the first entry and its argument
            // is the second.
            if (replicationData is null || replicationData.Length < 2) return;
            
            if (!byte.TryParse(replicationData[0], out byte rpc)) return;
            
            switch ((RPC)rpc)
            {
                case RPC.SetKillButtonCount:
                {
                    // An argument that cannot be parsed as an integer is ignored without changing
                    // anything.
                    if (!int.TryParse(replicationData[1], out int newCount)) break;
                    SetKillButtonCount(newCount);
                    break;
                }
                case RPC.ActivateKillButton:
                {
                    PlayableEntity player = EntityHandler.GetEntityById(replicationData[1]);
                    
                    // On every client except the owner's, the button is simply deactivated.
                    if (player is null || player != Owner)
                    {
                        killButton.ToggleActivation(false);
                    }
                    else
                    {
                        IEnumerator ActivateKillButtonCoroutine()
                        {
                            // Removes the 1.27 speed bonus that PerformKill adds, and then calls
                            // OnKillReady one frame later.
                            Owner.CalmSpeedMultiplier.RemoveModifier(1.27f);
                            yield return null;
                            Owner.OnKillReady();
                        }
                        
                        // A third entry, if present, names the target, which is set as held and
                        // given visual effects.
                        PlayableEntity target = replicationData.Length > 2
                            ? EntityHandler.GetEntityById(replicationData[2])
                            : null;
                        if (target is not null)
                        {
                            target.SetHeld(true);
                            PlayerBody body = target.Body;
                            Config.CurrenciesConfiguration currenciesConfiguration = ConfigurationContainer.instance.GetCurrencies();
                            // Default role colours are written into the shared configuration the
                            // first time it has none, so later calls reuse them.
                            if (currenciesConfiguration.RoleColors == null)
                            {
                                currenciesConfiguration.RoleColors = new List<Config.RoleColor>()
                                {
                                    new(nameof(RoleType.Crew), 1.00f, 1.00f, 1.00f),
                                    new(nameof(RoleType.Lobbyist), 1.00f, 0.47f, 0.00f),
                                    new(nameof(RoleType.Traitor), 0.93f, 0.10f, 0.14f)
                                };
                            }

                            // Keeps the colours of the configured role types whose names appear
                            // anywhere in the replicated data. Random.Range with integers excludes
                            // its upper bound, so one of the first three matches at most is
                            // picked.
                            Color[] flashColors = currenciesConfiguration.RoleColors.Where(role => replicationData.Contains(role.RoleType)).Select(color => color.Color.ToUnityColor()).ToArray();
                            if (flashColors.Length > 0)
                            {
                                body.StartCoroutine(
                                    body.Flash(
                                        flashColors[Random.Range(0, Mathf.Min(flashColors.Length, 3))], 0.93f, 0.99f, Mathf.Infinity));
                            }

                            if (currenciesConfiguration.EmittedLights == null)
                            {
                                currenciesConfiguration.EmittedLights = new List<Config.Light>
                                {
                                    new(" ", 0.8f, 0, 0, 0)
                                };
                            }

                            // The flicker uses the radius of the first configured light whose type
                            // appears in the data, or 0.8 if none appears.
                            body.StartCoroutine(
                                body.LightFlicker(
                                    currenciesConfiguration.EmittedLights.Any(light =>
                                        replicationData.Contains(light.LightType))
                                        ? currenciesConfiguration.EmittedLights.First(light =>
                                            replicationData.Contains(light.LightType)).RadialLight
                                        : 0.8f, 0.1f, 0.9f, Mathf.Infinity)
                            );
                        }
                        
                        InGamePanel.Instance.EnableCooldownButton();
                        StartCoroutine(ActivateKillButtonCoroutine());
                    }
                    
                    break;
                }
                
                default:
                    ServiceLocator.Resolve<IGameLogger>().LogWarning("Unhandled RPC type received", SOURCE);
                    break;
            }
        }
        #endregion

        #region Methods

        #region Kill Methods
        
        public void OnKillClick()
        {
            // Clicks are ignored while the button is unarmed or cooling down, and also while the
            // owner is AFK during a meeting, dead or held.
            if (!killButtonActive) return;
            if (killButton.IsOnCooldown) return;

            if ((MeetingHandler.Instance.IsRepOpen && Owner.Data.AFKStatus) || Owner.Data.IsDead || Owner.Data.IsHeld)
            {
                return;
            }

            if (Owner.IsAware && Owner.IsReady)
            {
                StartCoroutine(MainCameraMovement.ExecutiveRoutine(Owner.PlayerCamera, 10.63f, 1.53f));
            }

            // Target count decides the path: one target is killed at once, while more go through
            // the interactive search.
            List<PlayableEntity> entities = KillSearchManager.GetValidEntities(Owner, out bool? _, KillTargetPredicate);
            bool onlyOneTarget = entities.Count == 1;
            
            #region Logic Encapsulation
            
            void PerformKill(PlayableEntity target)
            {
                // The kill index, both positions, both collider states and ghost mode are saved
                // before any state changes, and HandleKillEffect later receives these saved
                // values.
                int killOverloadIndex = KillIndex;
                Vector3 prevPos = target.transform.position;
                Vector3 myPrevPos = Owner.transform.position;
                bool myColliderStatus = Owner.Model.Collider.isActiveAndEnabled;
                bool targetColliderStatus = target.Model.Collider.isActiveAndEnabled;
                bool ghostMode = Owner.IsGhostWalking;
                
                KillSearchManager.StopSearching();

                target.SetHeld(false);
                // This speed bonus stays on until the ActivateKillButton RPC removes it.
                Owner.CalmSpeedMultiplier.AddModifier(1.27f);
                Owner.KillSpeedMultiplier.AddModifier(2.28f);
                Owner.Data.CanSeeOwnerKiller = true;
                
                StopCoroutine(ToggleVisualizerCoroutine);
                ToggleVisualizerCoroutine = null;

                // A single target gets the owner's solo freeze; otherwise the target freezes
                // itself against the owner.
                if (onlyOneTarget)
                {
                    StartCoroutine(Owner.SoloFreeze(target, 20.33f));
                }
                else
                {
                    StartCoroutine(
                            target.UnitaryFreeze(Owner, 20.33f)
                        );
                }
                
                // A resurrection is triggered for the owner if it is not ready, and otherwise for
                // a target that is not aware or not ready.
                if (!Owner.IsReady)
                {
                    EntityHandler.TriggerOnResurrection(Owner);
                }
                else if (!target.IsAware || !target.IsReady)
                {
                    EntityHandler.TriggerOnResurrection(target);
                }

                Owner.Kill.StartCooldown(18.05f);
                
                int count = 0;
                // The grid area is built around the target's substitute when it has one, and
                // around the target itself otherwise.
                GridArea area = target.Substitute
                                 ? GridArea.InstantiateInList(target.Substitute.transform,
                                                              0.95f, Owner.SceneryEntity.AssignedArea.Freeplay.Content)
                                 : GridArea.InstantiateInList(target.transform, 0.95f,
                                                              Owner.SceneryEntity.AssignedArea.Freeplay.Content);
                StartCoroutine(area.FixRotationProblems());
                    
                target.Body.PlaySingleUseAnimation(new BodyAnimationData(GetKillActionName(target), GetKillActionLoopCount(target)), maxFrameData =>
                {
                    HandleKillTiming(count, target, maxFrameData);
                    // count is compared before it is incremented, so the area is disposed once the
                    // counter passes ceil(FrameDuration × FrameCount).
                    if (count++ >= Mathf.CeilToInt(maxFrameData.FrameDuration * maxFrameData.FrameCount)) area.Dispose();
                }, delegate
                {
                    if (this.ToggleVisualizerCoroutine is not null)
                    {
                        StopCoroutine(this.ToggleVisualizerCoroutine);
                        this.ToggleVisualizerCoroutine = null;
                    }
                    killSearch.SetActive(false);
                });

                StartCoroutine(
                        Owner.GenerateRoundTime(2.28f,
                                                _ => HandleKillEffect(target, killOverloadIndex, ghostMode,
                                                                      prevPos, myPrevPos, myColliderStatus,
                                                                      targetColliderStatus))
                    );
                
                StartCoroutine(KillingAnimation(target, KillIndex));
            }

            void CancelKill()
            {
                if (ToggleVisualizerCoroutine is not null)
                {
                    StopCoroutine(ToggleVisualizerCoroutine);
                    ToggleVisualizerCoroutine = null;
                }
                
                killSearch.SetActive(false);
            }

            #endregion
            
            // Two targets while the owner is ready match neither case, so the click does nothing.
            // Zero targets do nothing as well.
            switch (entities.Count)
            {
                case 1:
                {
                    PerformKill(entities[0]);
                    break;
                }
                
                case >= 3:
                case >= 2 when !Owner.IsReady:
                {
                    KillSearchManager.SearchWithFunctionality(Owner, PerformKill, ShowVisualizer, CancelKill, true);
                    break;
                }
            }
        }
        
        public void SetKillButtonCount(int newCount)
        {
            killButton.Image.fillMethod = Image.FillMethod.Radial360;
            
            currentKillButtonCount = newCount;
            // Counts at or above the threshold arm the button with a full radial fill. Lower
            // counts only refresh the charge visuals.
            if (newCount >= totalVotesNeeded)
            {
                killButton.Text.text = currentKillButtonCount.ToString();
                
                killButton.Image.fillOrigin = (int)Image.OriginVertical.Bottom;
                killButton.Image.fillClockwise = true;

                killButtonActive = true;
                killButton.Image.raycastTarget = true;

                killButton.TitleText.text = Language.Instance.GetString(LocalizationKeys.TROUBLE_MAKER_KILL);
                
                killButton.Image.fillAmount = 1;

                // serialIndex holds the kill index at the moment of arming. After 18.12 s the
                // button goes back to a count of 1, but only if no other kill has changed
                // KillIndex in the meantime.
                IEnumerator ResetKillsCoroutine(int serialIndex)
                {
                    // The label shows the remaining whole seconds of 17.91 and shows "-" once that
                    // rounds to 0.
                    StartCoroutine(Owner.GenerateRoundTime(17.91f,
                                                           time => killButton.Text.text =
                                                               (Mathf.RoundToInt(17.91f - time) == 0
                                                                   ? "-"
                                                                   : Mathf.RoundToInt(17.91f - time).ToString())));
                    killButton.StartDurationCooldown();
                    
                    yield return new WaitForSeconds(18.12f);
                    
                    if (serialIndex != KillIndex) yield break;
                 
                    SetKillButtonCount(1);
                }
                
                StartCoroutine(ResetKillsCoroutine(KillIndex));
            }
            else
            {
                if (_votesReceived > 0)
                {
                    colliderOnly = false;
                    killSearch.SetActive(true);
                    killSearchAnimation.PerformAnimation(KillingRadiusAnimation.AnimationType.Idling);
                }

                // The stars are only lit in this method, never dimmed.
                float votesRatio = (float)_votesReceived / totalVotesNeeded;
                if (votesRatio >= 0.75f)
                    killStars[0].GetComponent<SpriteRenderer>().sprite = ObjectsManager.Instance.Star_Light;
                if (votesRatio >= 0.5f)
                    killStars[1].GetComponent<SpriteRenderer>().sprite = ObjectsManager.Instance.Star_Light;
                if (votesRatio >= 0.25f)
                    killStars[2].GetComponent<SpriteRenderer>().sprite = ObjectsManager.Instance.Star_Light;
                
                if (_votesReceived < totalVotesNeeded)
                {
                    StartCoroutine(
                            KillSearchManager.CorpseSkipper(
                                killStars.Select(g => g.transform).ToFunctionalArray())
                        );
                }
                
                switch (_votesReceived)
                {
                    case > 0:
                        killButton.Text.text = $"{GetVotesRemainingForKill()}";
                        break;
                    
                    // With no votes, the unarmed state does not last. Example with a threshold of
                    // 4: SetKillButtonCount(1) sets the votes to 4 and calls itself with 4, which
                    // arms the button.
                    case <= 0:
                        killButton.Text.text = "2X";
                        _votesReceived = totalVotesNeeded;
                        SetKillButtonCount(totalVotesNeeded);
                        break;
                }
            }
        }

        /// <summary>
        /// This only changes the threshold; the button is not refreshed until the next vote or
        /// count change.
        /// </summary>
        public void SetTotalVotesNeeded(int newCount) => totalVotesNeeded = newCount;

        #endregion

        #region Getter Methods

        public int GetKillButtonCount() => currentKillButtonCount;
        
        public bool CheckKillButtonActive() => killButtonActive;
        
        public int GetTotalVotesNeeded() => totalVotesNeeded;

        /// <summary>
        /// The result is clamped at 0; with a threshold of 4 and 6 points received it returns 0.
        /// </summary>
        public int GetVotesRemainingForKill() => totalVotesNeeded - _votesReceived < 0
                                                     ? 0
                                                     : totalVotesNeeded - _votesReceived;

        #endregion

        /// <summary>
        /// The order of checks matters: dead or hidden players are always excluded, and players who
        /// are not aware or not ready are valid before protection or held state is checked.
        /// </summary>
        public bool KillTargetPredicate(PlayableEntity target)
        {
            if (target.Data.IsDead) return false;
            if (target.IsHidden) return false;
            if (!target.IsAware || !target.IsReady) return true;
            // A ghost-walking owner can target anyone who passed the first checks, whether that
            // player is held or protected.
            if (Owner.IsGhostWalking) return true;
            if (target.IsGhostWalking) return false;
            if (target.IsHeld) return false;
            if (target.IsProtected) return false;
            // For the four listed secret role types, the real role underneath is judged. Other
            // secret roles are judged by whether they are killers.
            if (target.Role.IsSecret)
            {
                switch (target.ActiveRole)
                {
                    case RoleType.IdentityThief or RoleType.Lawyer or RoleType.Painter or RoleType.Relay:
                        if (target.Role.IsSecretRole)
                        {
                            RoleType trueRole = target.Role.NonSecretActiveRole;
                            switch (trueRole)
                            {
                                case RoleType.Guardian:
                                    return true;
                                case RoleType.Hunter when target.IsReady && target.IsAware:
                                    return true;
                                default:
                                {
                                    return trueRole.IsKiller();
                                }
                            }
                        }
                        return target.Role.IsKiller();

                    default:
                        return target.Role.IsKiller();
                }
            }
            // Guardians are always valid targets, hunters only while ready and aware, and any
            // other role only if it is a killer.
            switch (target.ActiveRole)
            {
                case RoleType.Guardian:
                    return true;
                case RoleType.Hunter when target.IsReady && target.IsAware:
                    return true;
                default:
                {
                    return target.Role.IsKiller();
                }
            }
        }
        
        public UIButton GetKillButton() => killButton;
        #endregion
    }
}
