/*
 * Runs the hawk role, a killer-team role that never wins on its own and whose ability is an atomic
 * breath. The breath stays hidden until UpdateAttackCount reports enough attacks. After that, the
 * cooldown button sends an RPC to everyone, and OnReplication turns it into OnAtomicBreath on each
 * client; the local player's scan event calls OnAtomicBreath directly. While the breath lasts,
 * FixedUpdate sweeps the breath collider on every physics step. The sweep blurs task-role players
 * inside it through a shared blindness level and damages each one who stays tracked for 40 steps.
 * A coroutine ends the breath after 0.75 s, and the cooldown then restarts.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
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
    [RegisterRole(RoleType.Hawk)]
    public partial class Hawk : ClassicRole
    {
        #region Fields

        #region Constants
        
        private const float ATOMIC_BREATH_COOLDOWN = 3f;
        /// <summary>
        /// Orthographic size the local camera is forced to when a breath starts.
        /// </summary>
        private const float ATOMIC_BREATH_CAMERA_SIZE = 8.85f;
        private readonly Color HawkColor = ColorExtensions.FromRGB(100, 78, 48);
        /// <summary>
        /// Bounds for currentBlindness: entering the breath raises it toward END_BLINDNESS and
        /// leaving lowers it toward START_BLINDNESS, and the blur radius is interpolated across
        /// this range.
        /// </summary>
        public const float START_BLINDNESS = 0.55f;
        public const float END_BLINDNESS = 2f;
        public const short ATOMIC_BREATH_KILL_COUNTDOWN = 40;
        private const int MAX_ATTACK_TO_UNLOCK = 4;
        
        #endregion
        
        #region Private

        private UICounterButton atomicBreathCounterButton;
        private UICooldownButton atomicBreathCooldownButton;
        private bool isAtomicBreathUnlocked;
        private bool isAtomicBreathing;
        /// <summary>
        /// A single value shared by every player caught in the breath, not one value per player.
        /// Each task-role player overlapping the area raises it on every physics step. ResetVision
        /// sets it back to START_BLINDNESS at the start of each breath.
        /// </summary>
        private float currentBlindness;
        /// <summary>
        /// Holds one countdown entry per tracked player. It stays null until StartAtomicBreath
        /// creates it and is replaced by a new empty list on every breath.
        /// </summary>
        private List<PlayerInsideAtomicBreath> playerInsideAtomicBreathTimers;
        private PolygonCollider2D atomicBreathCollider;

        #endregion

        #endregion

        #region Properties

        public override string Name => Language.Instance.GetString(LocalizationKeys.HAWK_TITLE);
        public override string SpotlightText => Language.Instance.GetString(LocalizationKeys.HAWK_DESCRIPTION);
        public override Color Color => HawkColor;
        public override Color WinColor => HawkColor;
        protected override bool CanVent => false;
        protected override bool CanUseSecretPassageways => false;
        public override bool CanSeeInDark => false;
        public override bool TasksAreFake => false;
        public override bool CanHaveSpecialTasks => false;
        public override ESoundSFX IntroSound => default;
        public override string TeamName => Language.Instance.GetString(LocalizationKeys.KILLER_TEAM_NAME);
        public override string EjectionText => Language.Instance.GetString(LocalizationKeys.HAWK_EJECTION_TEXT);
        public override int Difficulty => DifficultyByRole.Hawk;
        public bool IsAtomicBreathUnlocked => isAtomicBreathUnlocked;

        #endregion

        #region Callbacks

        /// <inheritdoc cref="ClassicRole.DidWin" />
        public override bool DidWin(RoleType winnerRole) => false;
        
        /// <inheritdoc cref="ClassicRole.Start" />
        public override void Start()
        {
            base.Start();
            
            // OnHuntEnded removes a modifier of this same value, so the two numbers must match or
            // the speed bonus is never taken off.
            EntityHandler.GetPlayer().CalmSpeedMultiplier.AddModifier(1.08f);
            EntityHandler.GetPlayer().IsSilent = false;
            
            #region AtomicBreath

            atomicBreathCooldownButton = InGamePanel.Instance.EnableCooldownButton();
            atomicBreathCooldownButton.Text.text = Language.Instance.GetString(LocalizationKeys.ATOMIC_BREATH_ABILITY);
            onAtomicBreathUnlocked.AddListener(OnAtomicBreathUnlocked);
            // The click does not start the breath directly. It broadcasts the RPC, and each
            // client, this one included, runs OnAtomicBreath from OnReplication.
            atomicBreathCooldownButton.OnClick.AddListener(() =>
            {
                if (atomicBreathCooldownButton.IsLocked)
                {
                    return;
                }

                SendToAll(RPC.AtomicBreath);
            });
            
            atomicBreathCounterButton = InGamePanel.Instance.EnableCounterButton();
            atomicBreathCounterButton.Text.text = Language.Instance.GetString(LocalizationKeys.ATTACKED_AMOUNT_BUTTON);
            atomicBreathCounterButton.OnClick.AddListener(() =>
            {
                if (atomicBreathCounterButton.IsLocked)
                {
                    return;
                }

                // display attack count
                Overlays.Instance.Display(Language.Instance.GetString(LocalizationKeys.ATTACK_COUNT, atomicBreathCounterButton.Count));
            });
            // The attack counter starts hidden and locked; UpdateAttackCount shows it once at
            // least one attack has been counted.
            atomicBreathCounterButton.ToggleActivation(false);
            atomicBreathCounterButton.ToggleLock(true);
         
            #endregion
        }

        /// <inheritdoc cref="ClassicRole.OnDestroy" />
        public override void OnDestroy()
        {
            base.OnDestroy();
            onAtomicBreathUnlocked.RemoveListener(OnAtomicBreathUnlocked);
            // This listener is added in OnStartGame; removing it here stops a destroyed role from
            // reacting to scans.
            EntityHandler.GetPlayer()?.OnScanCalled.RemoveListener(OnAtomicBreath);
        }

        /// <inheritdoc cref="ClassicRole.OnDeath" />
        public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
        {
            base.OnDeath(deathReason);

            InGamePanel.Instance.DisableCooldownButton(EntityHandler.GetPlayer().IsReady);
        }

        /// <inheritdoc cref="ClassicRole.OnEndGame" />
        public override void OnEndGame()
        {
            base.OnEndGame();
            // The breath stops with the game, and the hawk's speed and silence go back (as when its hunt ends).
            if (isAtomicBreathing) StopAtomicBreath();
            // OnHuntEnded reads GetPlayer() without a null check, which is why it only runs when a
            // local player exists.
            EntityHandler.GetPlayer()?.OnScanCalled.RemoveListener(OnAtomicBreath);
            if (EntityHandler.GetPlayer() != null) OnHuntEnded();
        }

        /// <inheritdoc cref="ClassicRole.OnEndRound" />
        public override void OnEndRound()
        {
            base.OnEndRound();
            // A breath under way ends with the round.
            if (isAtomicBreathing) StopAtomicBreath();
        }

        /// <inheritdoc cref="ClassicRole.OnStartGame" />
        public override void OnStartGame()
        {
            base.OnStartGame();
            Overlays.Instance.Display(Language.Instance.GetString(LocalizationKeys.HAWK_INTRO), false);

            if (EntityHandler.GetPlayer() is not null)
            {
                // Scanning becomes a second trigger for the breath. It goes through the same
                // unlock and cooldown checks in OnAtomicBreath.
                EntityHandler.GetPlayer().OnScanCalled.AddListener(OnAtomicBreath);
            }
            
            for (int i = 0; i < EntityHandler.Entities.Count; i++)
            {
                PlayableEntity otherPlayer = EntityHandler.Entities.ElementAt(i).Value;
                // Removes any BlurryVision left on any entity, so no player begins the game with
                // leftover breath blur.
                if (otherPlayer is not null) otherPlayer.Vision.RemoveBehaviour(BlurryVision.TYPE, false);
            }
        }

        /// <inheritdoc cref="ClassicRole.OnReplication" />
        public override void OnReplication(params string[] replicationData)
        {
            base.OnReplication(replicationData);
            
            if (replicationData is null) return;
            // At least two entries are required even though only the first one, the RPC id parsed
            // as a byte, is read here.
            if (replicationData.Length < 2) return;
            
            if (!byte.TryParse(replicationData[0], out byte rpc)) return;
            
            switch ((RPC)rpc)
            {
                case RPC.AtomicBreath:
                {
                    HandleLocalCall(() => OnAtomicBreath());
                    break;
                }
                
                default:
                    ServiceLocator.Resolve<IGameLogger>().LogWarning("Unhandled RPC type received", SOURCE);
                    break;
            }
        }

        /// <inheritdoc cref="ClassicRole.FixedUpdate"/>
        public override void FixedUpdate()
        {
            base.FixedUpdate();

            if (isAtomicBreathing)
            {
                CheckAtomicBreathCollision();
            }
        }
        #endregion

        #region Atomic Breath Methods

        private void OnAtomicBreath()
        {
            // Nothing happens while the cooldown is running or before the breath is unlocked,
            // whether the call came from the RPC or from a scan.
            if (!atomicBreathCooldownButton.IsReady) return;
            if (!isAtomicBreathUnlocked)
            {
                return;
            }
            
            IEnumerator DelayEndAtomicBreath()
            {
                yield return new WaitForSeconds(0.75f);
                
                StopAtomicBreath();
                atomicBreathCooldownButton.StartCountdown();
            }
            
            // The tracking list must exist before isAtomicBreathing is set, because FixedUpdate
            // starts reading it on the next physics step.
            StartAtomicBreath(atomicBreathCollider.gameObject);
            Overlays.Instance.Display(Language.Instance.GetString(LocalizationKeys.ATOMIC_BREATH_CALLED));
            MainCameraMovement movement = EntityHandler.GetPlayer().PlayerCamera;
            movement.BruteForceChangeSize(ATOMIC_BREATH_CAMERA_SIZE);

            AudioManager.Instance.Play(ESoundSFX.AtomicBreath);
            // Also sets currentBlindness back to START_BLINDNESS, so every breath starts from the
            // lowest blur.
            ResetVision();
            isAtomicBreathing = true;
            
            // After 0.75 s the coroutine stops the breath. StopAtomicBreath already starts the
            // countdown, and the coroutine starts it again afterwards.
            StartCoroutine(DelayEndAtomicBreath());
        }

        public void UpdateAttackCount(int attackedCount, int numberOfAttackToUnlock)
        {
            // Example with a threshold of 4: a count of 3 shows the counter at 3 and keeps the
            // breath button hidden; a count of 4 shows the breath button and unlocks the breath.
            atomicBreathCounterButton.ToggleActivation(attackedCount > 0);
            atomicBreathCounterButton.SetCounter(attackedCount);
            atomicBreathCooldownButton.ToggleActivation(attackedCount >= numberOfAttackToUnlock);
            // Reaching the threshold unlocks the breath (once).
            if (!isAtomicBreathUnlocked && attackedCount >= numberOfAttackToUnlock) UnlockAtomicBreath();
        }
        
        public float GetCurrentBlindness()
        {
            return currentBlindness;
        }
        
        private void OnAtomicBreathUnlocked()
        {
            isAtomicBreathUnlocked = true;
            // Once the breath is unlocked, the attack counter is hidden but its click handler can
            // show the attack count again.
            atomicBreathCounterButton.ToggleActivation(false);
            atomicBreathCounterButton.ToggleLock(false);
            
            // The flag and the counter change whatever the player state is; the breath button and
            // announcement only appear if the local player is ready.
            if (!EntityHandler.GetPlayer().IsReady) return;
            
            atomicBreathCooldownButton.ToggleActivation(true);
            Overlays.Instance.Display(Language.Instance.GetString(LocalizationKeys.ATOMIC_BREATH_UNLOCKED), false);
        }
        
        public void OnKillUnlocked()
        {
            // Disables the cooldown button, waits one frame, and then calls OnKillReady so that
            // its events fire after the button change.
            IEnumerator OnKillReadyCoroutine(PlayableEntity _player)
            {
                InGamePanel.Instance.DisableCooldownButton(true);
                yield return null;
                _player.OnKillReady(); // Needed to execute events
            }

            PlayableEntity player = EntityHandler.GetPlayer();
            if (player is null) return;
            StartCoroutine(OnKillReadyCoroutine(player));
        }

        public void OnHuntEnded()
        {
            // Undoes the 1.08 speed bonus from Start and makes the hawk silent again.
            EntityHandler.GetPlayer().CalmSpeedMultiplier.RemoveModifier(1.08f);
            EntityHandler.GetPlayer().IsSilent = true;
        }

        public void StartAtomicBreath(GameObject atomicBreath)
        {
            atomicBreath.SetActive(true);
            playerInsideAtomicBreathTimers = new List<PlayerInsideAtomicBreath>();
        }

        public void StopAtomicBreath() => ResetAtomicBreath();

        private void ResetAtomicBreath()
        {
            atomicBreathCollider.gameObject.SetActive(false);
            atomicBreathCooldownButton.StartCountdown();
            isAtomicBreathing = false;
        }

        private void CheckAtomicBreathCollision()
        {
            // Only the first 16 overlapping colliders are examined on each step; any others are
            // not seen on that step.
            Collider2D[] atomicBreathCollision = new Collider2D[16];
            atomicBreathCollider.OverlapCollider(new ContactFilter2D(), atomicBreathCollision);

            // Colliders without a PlayerRoleMovement are skipped, so only player bodies go to
            // OnAtomicBreathZoneEnter.
            foreach (Collider2D entity in atomicBreathCollision)
            {
                if (entity is null) continue;
                
                PlayerRoleMovement playerRoleMovement = entity.GetComponent<PlayerRoleMovement>();
                if (!playerRoleMovement) continue;
                
                PlayableEntity playableEntity = playerRoleMovement.Entity;
                OnAtomicBreathZoneEnter(playableEntity);
            }
            
            // Keys are list indices of tracked entries whose entity no longer has a
            // PlayerRoleMovement. They are removed after the loop so that the loop keeps valid
            // indices.
            OrderedDictionary playerInsideAtomicBreathRemoveList = new OrderedDictionary();
            for (int i = 0; i < playerInsideAtomicBreathTimers.Count; i++)
            {
                PlayerInsideAtomicBreath playerInsideAtomicBreath = playerInsideAtomicBreathTimers[i];
                PlayableEntity playableEntity = playerInsideAtomicBreath.entity;
                if (playableEntity.GetComponent<PlayerRoleMovement>() is null)
                {
                    playerInsideAtomicBreathRemoveList.Add(i, playableEntity);
                    continue;
                }

                // OnAtomicBreathZoneExit runs only for tracked entities that no longer overlap
                // the area. It also lowers currentBlindness by 0.008 for each call.
                if (atomicBreathCollision.Any(c => c != null && c.GetComponent<PlayerRoleMovement>() && c.GetComponent<PlayerRoleMovement>().Entity == playableEntity)) continue;
                OnAtomicBreathZoneExit(playableEntity);
            }

            // Removing from the highest index down keeps the remaining stored indices pointing at
            // the same entries.
            for (int i = playerInsideAtomicBreathRemoveList.Count - 1; i >= 0; i--)
            {
                int index = (int)playerInsideAtomicBreathRemoveList.Cast<DictionaryEntry>().ElementAt(i).Key;
                playerInsideAtomicBreathTimers.RemoveAt(index);
            }

            for (int i = playerInsideAtomicBreathTimers.Count - 1; i >= 0; i--)
            {
                PlayerInsideAtomicBreath playerInsideAtomicBreath = playerInsideAtomicBreathTimers[i];
                // Each entry starts at 40 and loses 1 per physics step. An entry created on the
                // first step reaches 0 on its 40th step while it stays tracked, and the player is
                // then damaged.
                playerInsideAtomicBreath.timer -= 1;
                if (playerInsideAtomicBreath.timer > 0) continue;
                
                // The damage is credited to the owner's killer if the owner is dead, and to no
                // source otherwise. It is applied twice, 40 each time.
                playerInsideAtomicBreath.entity.DamageHealth(
                        new DamageData(
                              this.Owner.Data.IsDead ? EntityHandler.GetEntityById(this.Owner.Data.KillerId) : null,
                              40f,
                              EPlayableEntityType.HAWK
                           )
                    );
                playerInsideAtomicBreath.entity.DamageHealth(
                        new DamageData(
                              this.Owner.Data.IsDead ? EntityHandler.GetEntityById(this.Owner.Data.KillerId) : null,
                              40f,
                              EPlayableEntityType.HAWK
                           )
                    );
                
                // The entry is removed after the damage, so a player is hit once per entry. Being
                // seen again inside the area creates a new entry with a new 40-step countdown.
                playerInsideAtomicBreathTimers.RemoveAt(i);
            }
        }
        
        private void OnAtomicBreathZoneEnter(PlayableEntity playableEntity)
        {
            if (playableEntity is null) return;
            // Only task-role players are affected; anyone else inside the area gets no blur and no
            // countdown.
            if (!playableEntity.Role.IsTaskRole) return;
            
            // Example: right after ResetVision the value is 0.55, and one entering player raises
            // it to 0.554. The radius is then about 0.00276 × 150 − 110 ≈ −109.6, and the alpha is
            // 0.554 − 1/178 ≈ 0.548.
            currentBlindness += 0.004f;
            if (currentBlindness > END_BLINDNESS) currentBlindness = END_BLINDNESS;
            
            BlurryVision blur = BlurryVision.GetFrom(playableEntity);
            blur.Radius = Mathf.InverseLerp(START_BLINDNESS, END_BLINDNESS, currentBlindness) * 150f - 110f;
            blur.Color = new Color(0, 0, 0, Mathf.Clamp01(currentBlindness - 1 /178f));
            // A player overlapping on many steps gets only one countdown entry, because of this
            // membership check.
            if (!IsInsideAtomicBreathZone(playableEntity))
            {
                playerInsideAtomicBreathTimers.Add(
                        new PlayerInsideAtomicBreath(playableEntity)
                    );
            }
        }
        
        private void OnAtomicBreathZoneExit(PlayableEntity playableEntity)
        {
            if (playableEntity is null) return;
            if (!playableEntity.Role.IsTaskRole) return;
            
            BlurryVision blur = (BlurryVision)playableEntity.Vision.GetBehaviour(BlurryVision.TYPE);
            int index = -1;
            // If a player somehow has several entries, the loop keeps the index of the last one,
            // and only that one is removed.
            for (int i = 0; i < playerInsideAtomicBreathTimers.Count; i++)
            {
                PlayerInsideAtomicBreath piabt = playerInsideAtomicBreathTimers[i];
                if (piabt.entity != playableEntity) continue;
                index = i;
            }
            
            if (index != -1)
            {
                playerInsideAtomicBreathTimers.RemoveAt(index);
            }

            // The blur is cleared only when no entry for this player remains in the list.
            if (!IsInsideAtomicBreathZone(playableEntity))
            {
                if (blur is not null)
                {
                    blur.Color = new Color(0f, 0f, 0f, 0f);
                    blur.Radius = 20f;
                }
            }
            
            // Every exit lowers the shared level by 0.008, twice what an entry adds. It never
            // drops below START_BLINDNESS.
            currentBlindness -= 0.008f;
            if (currentBlindness < START_BLINDNESS) currentBlindness = START_BLINDNESS;
        }

        private bool IsInsideAtomicBreathZone(PlayableEntity PlayableEntity)
        {
            foreach (PlayerInsideAtomicBreath playerInsideAtomicBreath in playerInsideAtomicBreathTimers)
            {
                if (playerInsideAtomicBreath.entity == PlayableEntity) return true;
            }

            return false;
        }
        
        private void ResetVision()
        {
            List<PlayableEntity> deadPlayers = EntityHandler.GetDeadPlayers();
            foreach (VisionBehaviour visionBehaviour in EntityHandler.GetPlayer().Vision.Behaviours)
            {
                // Stops any blind-vision behaviour on the local player from repeating, so the
                // breath is not covered by a looping blind effect.
                if (visionBehaviour.Type == BlindVision.TYPE) visionBehaviour.Repeating = false;
            }

            // The loop breaks after its first pass, so at most one flash runs. It is based on the
            // last dead player in the list, and there is no flash if nobody is dead.
            for (int i = deadPlayers.Count - 1; i >= 0; i--)
            {
                StartCoroutine(EntityHandler.GetPlayer().Vision
                   .Flash(Color.white, deadPlayers[i].Role.CanSeeInDark ? 1f : 0.6f, 0.3f, Mathf.Infinity));
                break;
            }
            
            currentBlindness = START_BLINDNESS;
        }
        
        #endregion

        #region Nested Types

        /// <summary>
        /// Tracks one player caught in the breath and the number of physics steps left before that
        /// player is damaged, starting at 40.
        /// </summary>
        private class PlayerInsideAtomicBreath
        {
            public PlayableEntity entity;
            public short timer;
            
            public PlayerInsideAtomicBreath(PlayableEntity _entity)
            {
                this.entity = _entity;
                this.timer = 40;
            }
        }
        
        #endregion
    }
}
