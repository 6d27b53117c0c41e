/*
 * Shared base for the chicken-mode killer roles, covering the local player's kill button and its
 * targeting. CreateRoleButtons places the kill button with a 10-second starting lock. OnKillClick
 * resolves a victim: sabotage first, then the nearest entity, then a view-cone search that prefers
 * dead targets, with the result sent through FallbackKill. UpdateKillableTargetInRangeFeedback
 * drives the on-screen name and arrow for the current target and is reset after kill attempts,
 * vent changes and downing. Most per-player work runs only when player equals the local client's
 * user id.
 */
using Assets.Scripts;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.VentHandlers;
using Managers;
using Managers.PlayerManagers;
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.TastesLikeChicken
{
    [Preserve]
    public abstract partial class TastesLikeChickenRole : GGDRole
    {
        /// <summary>
        /// The three team names are fetched once, when the type is first initialized.
        /// </summary>
        public static string[] teamNames = new string[] { Localization.Instance.GetLocalizedString("EXT_killer_military"), Localization.Instance.GetLocalizedString("EXT_killer_meat"), Localization.Instance.GetLocalizedString("EXT_killer_spirit") };
        public override string GameType => Localization.Instance.GetLocalizedString("ext_spotlight_type");
        public override bool TranslationNameRequiresTeam => false;
        public override bool HasSpotlightOverride => false;
        public override bool ShouldShowFakeTaskText() => false;
        /// <summary>
        /// The role type's default palette is used unless the extreme loadout is installed and a
        /// player is set. In that case the palette comes from the player's networked outfit.
        /// </summary>
        public override Color Color
        {
            get
            {
                EColorPalette eColorPalette = LoadoutPaletteUtil.DefaultColorPalettesForRole(type);
                if (ExtremeLoadoutInstalled() && player != null)
                {
                    // The lerper is rebuilt only when it is missing or belongs to another player,
                    // so repeated color reads for the same player reuse it.
                    if (lerper == null || lerper.player != player)
                        lerper = new OutfittedPlayerLerper(player, true, true, true, false);

                    eColorPalette = lerper.GetNetworkedColorPalette(player);
                }

                return TheseColorsForPalette(eColorPalette, type);
            }
        }

        protected override bool CanVent => false;
        protected override bool CanUseSecretPassageways => false;
        public override bool CanSeeInDark => false;
        public override bool TasksAreFake => false;
        public override bool CanHaveSpecialTasks => false;
        public override string TeamName => Localization.Instance.GetLocalizedString("EXT_killer_separate_role_team_name");

        public override string EjectionText => Localization.Instance.GetLocalizedString("ext_killer");

        public static Vector3 downedPlayerNameOffset = new Vector3(0f, 0.5f, 0f);
        protected PlayableEntity lastKillableTargetInRange;
        private float lastBodyguardPacket;
        protected UICooldownButton killButton;
        /// <summary>
        /// Seconds the kill button stays locked once CreateRoleButtons has built it.
        /// </summary>
        private const float initKillButtonCooldown = 10f;
        private const float killCooldown = 5f;
        private const float missKillCooldown = 3f;

        public override bool DidWin(RoleType winnerRole)
        {
            // Win alignment also depends on whether this player is dead.
            return CurrentRoleAllignedWithWinners(winnerRole, player_dead);
        }
        public override void Start()
        {
            base.Start();
            if (player == Client.Instance.UserId)
            {
                UpdateExitButton(false);

                // Start also clears any stale target feedback by passing null.
                lastBodyguardPacket = Time.time;
                UpdateKillableTargetInRangeFeedback(null);
            }
        }

        public override void Update()
        {
            base.Update();

            if (player == Client.Instance.UserId)
            {
                if (UIController.Instance.killerAvailableFeedbackText != null && killButton != null)
                {
                    float killCooldownTime = killButton.GeTTimer();
                    // The countdown text shows only in the last 3 seconds of the cooldown,
                    // excluding exactly 0.
                    if (killCooldownTime <= 3 && killCooldownTime > 0)
                    {
                        UIController.Instance.killerAvailableFeedbackText.enabled = true;

                        // The last character of the current text is replaced by floor(10 -
                        // cooldown). A cooldown of 2.5 gives 7 and 0.5 gives 9, so across the
                        // shown range the value stays a single digit from 7 to 9.
                        string newText = UIController.Instance.killerAvailableFeedbackText.text.Substring(0, UIController.Instance.killerAvailableFeedbackText.text.Length - 1);
                        newText += Math.Floor(10f - killCooldownTime);
                        UIController.Instance.killerAvailableFeedbackText.text = newText;
                    }
                    else
                    {
                        UIController.Instance.killerAvailableFeedbackText.enabled = false;
                    }
                }

                // Distance counts only when a single frame's move reaches
                // INTERACT_DISTANCE_TO_REACHIEVE_BONUS. The reference point moves every frame, so
                // small steps never add up.
                if (Vector3.Distance(lastInteractLocation, player_data.worldLocation) >= INTERACT_DISTANCE_TO_REACHIEVE_BONUS)
                {
                    interactDistanceMoved += Vector3.Distance(lastInteractLocation, player_data.worldLocation);
                }

                lastInteractLocation = player_data.worldLocation;

                // The walk-around achievement needs both enough distance and a task finished since
                // the last reset. TFTaskSlacker is excluded. Both counters are reset after
                // unlocking.
                if (interactDistanceMoved >= INTERACT_DISTANCE_TO_REACHIEVE_BONUS && taskCompletedSinceLastDistanceCountReset && !(this is TFTaskSlacker))
                {
                    AchievementHandler.Instance.UnlockAchievement(AchievementType.walk_around, RoundHandler.Instance.myLocation);
                    interactDistanceMoved = 0f;
                    taskCompletedSinceLastDistanceCountReset = false;
                }
            }
        }

        /// <summary>
        /// Stores the target for GetLastKillableTargetInFeedback and updates the killer name text
        /// and target arrow. Passing null hides the arrow and leaves the name shown only in the
        /// maxed killer-chase camera state.
        /// </summary>
        public void UpdateKillableTargetInRangeFeedback(PlayableEntity _targetInRange)
        {
            if (UIController.Instance != null)
            {
                lastKillableTargetInRange = _targetInRange;
                // The name's visibility is updated only when the killer-chase camera is not maxed
                // or the text is inactive. Its outline is set to black whenever the camera is
                // maxed.
                if (UIController.Instance.killerNameText != null && (!UIController.Instance.IsCameraStateMaxed(UIController.CameraState.KILLER_CHASE) || !UIController.Instance.killerNameText.gameObject.active))
                {
                    UIController.Instance.killerNameText.gameObject.SetActive(UIController.Instance.IsCameraStateMaxed(UIController.CameraState.KILLER_CHASE));
                    if (UIController.Instance.IsCameraStateMaxed(UIController.CameraState.KILLER_CHASE))
                    {
                        UIController.Instance.killerNameText.UpdateRendererColor(UIController.Instance.killerNameText.color, Color.black);
                    }
                }

                // SetActive is called only when the arrow's state differs from whether a target
                // exists.
                if (UIController.Instance.killerTargetIndicatorImage != null && UIController.Instance.killerTargetIndicatorImage.gameObject.active != (lastKillableTargetInRange != null))
                {
                    UIController.Instance.killerTargetIndicatorImage.gameObject.SetActive(lastKillableTargetInRange != null);
                }

                if (UIController.Instance.killerNameText != null && lastKillableTargetInRange != null)
                {
                    string victim_name = Client.Instance.NameForUserId(_targetInRange.player);
                    if (String.IsNullOrWhiteSpace(victim_name))
                        victim_name = Localization.Instance.GetLocalizedString("sys_unknown");

                    victim_name = RichTextSystem.ConvertTextAndTags(victim_name, player_data.lookDirection.x < 0);
                    // The label is the general localized name, a line break, then the victim's
                    // name (or the unknown string), mirrored when facing left.
                    string nameForKiller = Localization.Instance.GetLocalizedString("EXT_tlc_general_name") + "<br>" + victim_name;
                    // This override is keyed by playerOrUserID, not by the target's id.
                    if (UIBattleroyaleModeRoleController.Instance != null && UIBattleroyaleModeRoleController.Instance.customPlayerData != null && UIBattleroyaleModeRoleController.Instance.customPlayerData.ContainsKey(playerOrUserID))
                        nameForKiller = UIBattleroyaleModeRoleController.Instance.customPlayerData[playerOrUserID].printedName;

                    UIController.Instance.killerNameText.SetText(nameForKiller);
                    UIController.Instance.killerNameText.SmartResize();

                    // LookRotation with forward as the view axis turns the arrow's up direction
                    // along this vector, from the target toward BestPlayerContainerTransform().
                    Vector3 vector3_2 = BestPlayerContainerTransform() - _targetInRange.player_data.worldLocation;
                    UIController.Instance.killerTargetIndicatorImage.rectTransform.rotation = Quaternion.LookRotation(Vector3.forward, vector3_2);
 
                    UIController.Instance.killerNameText.gameObject.SetActive(true);
                    UIController.Instance.killerTargetIndicatorImage.gameObject.SetActive(true);
                    // The name text copies the target's dead-name colors, and the arrow then
                    // copies the name text's colors.
                    UIController.Instance.killerNameText.UpdateRendererColor(_targetInRange.terrorHandler.deadNameText.color, _targetInRange.terrorHandler.deadNameText.outlineColor);
                    UIController.Instance.killerTargetIndicatorImage.UpdateRendererColor(UIController.Instance.killerNameText.renderer.color, UIController.Instance.killerNameText.outlineColor);
                }
            }
        }

        public PlayableEntity GetLastKillableTargetInFeedback()
        {
            return lastKillableTargetInRange;
        }

        /// <summary>
        /// Returns true when the visibility check passes or a TLCTherror target is in a qualifying
        /// state behind the viewer. The visibility check passes when the local player's full camera
        /// is maxed or debuffs do not hide the entity, since &amp;&amp; binds tighter than ||.
        /// </summary>
        bool fgb(EntityControllerBase x)
        {
            var entity = PlayerManager.Instance.GetEntityByUserID(x.player);

            var therror = false;
            var card = false;

            bool seesTeam = player == Client.Instance.UserId && UIController.Instance.IsCameraStateMaxed(UIController.CameraState.FULL) || !EntityControllerManager.Instance.DebuffsPreventVisibility(entity);

            // Behind means the target's projection on the look direction is smaller than the
            // viewer's. For example, looking along +x from x = 5, a target at x = 3 gives 3 - 5 =
            // -2, which is below 0. A look direction with x = 0 skips this check.
            if (entity.role is TLCTherror && player_data.lookDirection.x != 0f && (Vector3.Dot(x.worldLocation, player_data.lookDirectionV3) - Vector3.Dot(player_data.worldLocation, player_data.lookDirectionV3)) < 0f)
            {
                // Such a target counts when it is dead, drag-stunned by the local player, or
                // sleeping.
                therror = ((x as PlayableEntity).dead
                || (x is PlayableEntity entity_pe) && ((entity_pe.terrorHandler.dragStunned && entity_pe.terrorHandler.draggedBy == PlayerManager.Instance.myID)
                 || entity_pe.terrorHandler.sleeping));
            }

            return card || seesTeam || therror;
        }

        private bool IsVisuallyTargetable(PlayableEntity _PlayableEntity)
        {
            // Special games make every entity targetable; otherwise the entity must not equal
            // this, and must be dead or pass fgb.
            return (RoundHandler.Instance.IsSpecialGame() || _PlayableEntity != this && (_PlayableEntity.dead || fgb(_PlayableEntity)));
        }

        public virtual void CreateRoleButtons()
        {
            if (player == Client.Instance.UserId)
            {
                // The kill button sits in the bottom-right corner, one edge offset in from the
                // parent's width and height, bound to key R.
                killButton = CreateButton(ResourceManager.Instance.GetSprite("UI_Button_Role_Kill"),
                    new Rect(
                        UIRoleController.Instance.buttonParent.rect.width - UIRoleController.BUTTON_EDGE_OFFSET - UIRoleController.BUTTON_SIZE,
                        UIRoleController.Instance.buttonParent.rect.height - UIRoleController.BUTTON_EDGE_OFFSET - UIRoleController.BUTTON_SIZE,
                        UIRoleController.BUTTON_SIZE,
                        UIRoleController.BUTTON_SIZE),
                    KeyCode.R, () => OnKillClick());
                killButton.SetCooldown(initKillButtonCooldown);
                EntityControllerManager.Instance.StartCooldownOnButton(killButton.GetDefaultButton(), initKillButtonCooldown);
            }
        }

        /// <summary>
        /// Nothing happens while airborne or while the button is not interactable. With no
        /// closestEntity, the click ends without sound or reset.
        /// </summary>
        protected void OnKillClick()
        {
            if (!player_data.IsGrounded())
                return;

            if (killButton.GetDefaultButton().interactable)
            {
                string sfx = null;
                // The packet is created before the try and filled from the nearest entity first; a
                // target found by the search then overwrites the victim fields.
                var packet = new TastesLikeChickenKillPacket(player);
                try
                {
                    if (closestEntity != null)
                    {
                        EntityControllerBase _entity_to_kill = EntityControllerManager.Instance.ClosestEntity(entity, pressButtonMaxRange);
                        PlayableEntity entity_to_kill = PlayerManager.Instance.GetPlayableEntityByUserID((_entity_to_kill as PlayableEntity).player);
                        Sabotage pressButtonCurrentSabotage = SabotageController.IsKillStone(_entity_to_kill.gameObject);
                        // An entity that is a kill stone stops the kill. Stealth and haunt
                        // sabotages are handled and broadcast; any other sabotage fizzles and
                        // reactivates the button.
                        if (pressButtonCurrentSabotage != null)
                        {
                            if (pressButtonCurrentSabotage is SabotageStealth || pressButtonCurrentSabotage is SaboHaunt)
                            {
                                pressButtonCurrentSabotage.HandleSelfThenSendEvent(Client.Instance.UserId);
                            }
                            else
                            {
                                SoundManager.Instance.PlaySoundOnObject("event:/Terror_Manager_SFX/SFX/Default_Kill/Fizzle", gameObject, true, 1f);
                                ReactivateKillButton(false);
                            }
                        }
                        else
                        {
                            packet.victimLocation =_entity_to_kill.worldLocation;
                            packet.victim = _entity_to_kill.player;
                            packet.targetType = _entity_to_kill.GetEntityType();
                            bool foundVictim = false;

                            // When the nearest entity belongs to the local user, the kill movement
                            // forcer is stopped and the packet is sent at once with the success
                            // effect and sound.
                            if(_entity_to_kill.player != null && _entity_to_kill.player == Client.Instance.UserId)
                            {
                                player_data.StopMovementForcerWithName("KillStoppage");

                                FallbackKill(packet);                                
                                foundVictim = true;
                                UIController.Instance.KillEffect(true);
                                SoundManager.Instance.eventHandler.PlayFromDataReference(entity.entityControllerBase.base_SFX.events.kill_success.sound.data, transform, true);
                            }
                            else
                            {
                                foreach (EntityControllerBase entityBase in EntityControllerManager.Instance.local_entities.Values.ToList<EntityControllerBase>())
                                {
                                    if (entityBase is PlayableEntity)
                                    {
                                        // If any entity's current vent lists the target among its
                                        // visible tanks, the method returns at once. It plays no
                                        // sound and leaves closestEntity and the feedback
                                        // untouched.
                                        if(entityBase is PlayableEntity pe && pe.currentVent != null && pe.currentVent.visibleTerrorTanks.ContainsKey(_entity_to_kill.player))
                                        {
                                            return;
                                        }
                                    }
                                }

                                foreach (Flock flock in FlockHandler.Instance.local_flocks.Values.ToList<Flock>())
                                {
                                    // Any unscattered flock with members whose highest member is
                                    // within 3 units fizzles the kill. Marking foundVictim true
                                    // also skips the target search.
                                    if (flock.currentState != FlockHandler.EFlockState.Scattered && flock.flockups.Count > 0 && VectorUtil.VectorDistance(this.worldLocation, flock.highestFlockup.worldLocation, true) < 3f)
                                    {
                                        sfx = "event:/Terror_Manager_SFX/SFX/Default_Kill/Fizzle";
                                        foundVictim = true;
                                    }
                                }

                                PlayableEntity killableTarget = null;
                                if (!foundVictim)
                                {
                                    // The view cone is the movement FOV when look x is 0, and the
                                    // freelook FOV otherwise.
                                    float killIconFOV = player_data.lookDirection.x == 0f ? UIController.Instance.killTargetMaxFovDuringMovement : UIController.Instance.killTargetMaxFovDuringFullFreelook;
                                    foreach (EntityControllerBase entityBase in EntityControllerManager.Instance.local_entities.Values.ToList<EntityControllerBase>())
                                    {
                                        if(entityBase is PlayableEntity pe)
                                        {
                                            PlayableEntity other = entityBase as PlayableEntity;
                                            float targetAngle = Vector3.Angle(player_data.facingDirection, VectorUtil.NormalizeDirectionFromVector3(worldLocation, other.worldLocation));

                                            if(IsVisuallyTargetable(pe) && targetAngle <= killIconFOV)
                                            {
                                                bool validTarget = true;

                                                // A candidate is dropped if any Role in this role's
                                                // actions has the same type as the candidate's role,
                                                // or if the candidate's actions hold a Role of this
                                                // role's type.
                                                foreach(var role in role_Actions)
                                                {
                                                    if(role is Role)
                                                    {
                                                        if((role as Role).GetType() == (entityBase as PlayableEntity).role.GetType())
                                                        {
                                                            validTarget = false;
                                                            break;
                                                        }
                                                    }
                                                }

                                                if(validTarget && pe != null)
                                                {
                                                    foreach (var role in pe.role.role_Actions)
                                                    {
                                                        if (role is Role)
                                                        {
                                                            if ((role as Role).GetType() == this.GetType())
                                                            {
                                                                validTarget = false;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }

                                                // Dead targets beat living ones, and a living
                                                // candidate never replaces a dead pick. Between two
                                                // of the same state, the nearer one wins. For
                                                // example, a living target at 2 units loses to a
                                                // dead one at 5.
                                                if(validTarget && !(killableTarget != null && killableTarget.dead && pe != null && !pe.dead))
                                                {
                                                    if(killableTarget == null || (killableTarget != null && ((!killableTarget.dead && pe.dead) || 
                                                        ((pe.dead == killableTarget.dead) && (Vector3.Distance(playerLocation, pe.worldLocation) < Vector3.Distance(playerLocation, killableTarget.worldLocation))))))
                                                    {
                                                        killableTarget = pe;
                                                    }
                                                }
                                            }
                                        }                                        
                                    }

                                    // The chosen target's location, id and type overwrite the
                                    // packet before FallbackKill, and the button is then
                                    // re-locked.
                                    if(killableTarget != null)
                                    {
                                        foundVictim = true;
                                        packet.victimLocation = killableTarget.worldLocation;
                                        packet.victim = killableTarget.player;
                                        packet.targetType = killableTarget.entityControllerBase.GetEntityType();
                                        FallbackKill(packet);
                                        ReactivateKillButton(false);
                                    }
                                }

                                if (!foundVictim)
                                {
                                    sfx = "event:/Terror_Manager_SFX/SFX/Default_Kill/Fizzle";
                                }
                            }
                        }

                        if(!string.IsNullOrWhiteSpace(sfx))
                            SoundManager.Instance.PlaySoundOnObject(sfx, gameObject, true, 1f);

                        // After a resolved attempt the nearest entity is cleared and the feedback
                        // reset, so the next click needs a fresh target.
                        closestEntity = null;
                        UpdateKillableTargetInRangeFeedback(null);
                        return;
                    }
                }
                catch
                {
                    // Any exception during the attempt leaves a 3-second cooldown on the button
                    // and sets the last target role's kill_cooldown_timer to 0. The feedback is
                    // also cleared.
                    EntityControllerManager.Instance.StartCooldownOnButton(killButton.GetDefaultButton(), 3);
                    if (lastKillableTargetInRange != null)
                    {
                        lastKillableTargetInRange.role.kill_cooldown_timer = 0;
                    }
                    killButton.SetCooldown(3);
                    UpdateKillableTargetInRangeFeedback(null);
                    return;
                }
            }
        }

        /// <summary>
        /// Acts only for the local player when CheckCooldown accepts the button with
        /// pressButtonRequiredKillBitflag. It then restarts a 10-second lock and clears the target
        /// feedback and cooldown text.
        /// </summary>
        public void ReactivateKillButton(bool enable)
        {
            if (player == Client.Instance.UserId && EntityControllerManager.Instance.CheckCooldown(killButton.GetDefaultButton(), pressButtonRequiredKillBitflag))
            {
                EntityControllerManager.Instance.StartCooldownOnButton(killButton.GetDefaultButton(), 10f);
                UpdateKillableTargetInRangeFeedback(null);
                killButton.SetCooldownText("");
            }
        }
        public virtual void OnDowned()
        {
            if (player == Client.Instance.UserId)
            {
                // Being downed switches the UI to the JAM player view and drops the current
                // target.
                UIController.Instance.EnableJAMPlayer();
                UpdateKillableTargetInRangeFeedback(null);
            }
        }
        public virtual void OnRevived()
        {
            if (player == Client.Instance.UserId)
            {
                UIController.Instance.ResetJAMPlayer();
                UIController.Instance.HideTerrorHumanHead();
            }
        }

        /// <summary>
        /// Respawning re-runs the kill-button reactivation and resets the exit button.
        /// </summary>
        public override void OnRespawn()
        {
            base.OnRespawn();

            if (player == Client.Instance.UserId)
            {
                ReactivateKillButton(true);

                UpdateExitButton(false);
            }
        }

        public override void OnEnterVent(VentHandler vent, bool setCooldown = true)
        {
            base.OnEnterVent(vent, setCooldown);
            if (player == Client.Instance.UserId)
            {
                ReactivateKillButton(false);
            }
        }
        public override void OnExitVent(VentHandler vent, bool setCooldown = true)
        {
            base.OnExitVent(vent, setCooldown);
            if (player == Client.Instance.UserId)
            {
                // Leaving a vent locks the kill button for 3 seconds and clears the target.
                EntityControllerManager.Instance.StartCooldownOnButton(killButton.GetDefaultButton(), 3);
                UpdateKillableTargetInRangeFeedback(null);
            }
        }

        public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
        {
            if (player == Client.Instance.UserId)
            {
                // If the vent UI is still open, the vent exit runs first, so its cooldown and
                // feedback reset happen before the base death handling.
                if (UIVentController.Instance.gameObject.activeSelf)
                    OnExitVent(UIVentController.Instance.CurrentVent, true);
            }

            base.OnDeath(deathReason);

            if (player == Client.Instance.UserId)
            {
                // After death the local player's stealable tool is cleared by passing null.
                UIController.Instance.AquireStealableTool(null);
            }
        }

        public override void OnDestroy()
        {
            // The expired sound is attached to the main object's transform rather than this
            // role's, and plays before the base destroy runs.
            eventHandler.PlayFromDataReference(entity.entityControllerBase.entityAudioData.attributes.expired.sound.data, ResourceManager.Instance.MainObject().transform, true);
            base.OnDestroy();
        }
    }
}
