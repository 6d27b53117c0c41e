/*
 * Runs the owl hider role in hide-and-seek: it builds four cooldown buttons (morph, pickpocket,
 * move speed, reroll), refreshes them every frame from the local entity's view cone and ability
 * fields, and applies replicated events from other clients. Start builds the buttons; OnStartRound
 * and OnRespawn show them through SetButtonsReady, which builds them again if a death removed
 * them. OnDeath and OnDestroy remove all four buttons and stop the sensor sound; a death other
 * than a fall also sends a clear result. The button fields are nulled on removal, and every method
 * that touches them checks for null first. The radar sound coroutine runs on the local self
 * entity, so it is started and stopped through EntityManager.Self_Self().
 */
using Managers;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.PlayerManagers;
using UnityEngine;
using Objects.PlayerRoles.Classic;
using UnityEngine.Scripting;
using Photon.Pun;
using System.Collections;
using System.Collections.Generic;

namespace Objects.PlayerRoles.HootAndSeek
{
    /// <summary>
    /// Preserve keeps Unity's code stripping from removing the class, and RegisterRole ties it to
    /// RoleType.HNSOwl.
    /// </summary>
    [Preserve]
    [RegisterRole(RoleType.HNSOwl)]
    public class HNSOwl : HNSHider
    {
        /// <summary>
        /// The name is looked up in the HootAndSeek string table on every read, not cached, and
        /// SpotlightText below works the same way.
        /// </summary>
        public override string Name { get => LocalizationManager.Instance.GetLocalizedString(StringTableType.HootAndSeek, STR_INIT_ROLE_NAME_OWL); }
        public override string SpotlightText { get => LocalizationManager.Instance.GetLocalizedString(StringTableType.HootAndSeek, STR_INIT_ROLE_SPOTLIGHT_DESC_OWL); }

        public override ESoundSFX IntroSound => default;
        public override int Difficulty => 0;

        //-----------------------------------------------
        // STATIC
        //-----------------------------------------------
        // Morph
        private const float CST_DELAY_SKILL_START_DELAY_MORPH_SAMPLE_OWL = .5f;
        /// <summary>
        /// Passed as the first SetParameter argument when GenerateButtons builds the morph button.
        /// </summary>
        private const float CST_DELAY_SKILL_START_DELAY_MORPH_OWL = 12f;
        /// <summary>
        /// Passed as the first SetParameter argument when GenerateButtons builds the pickpocket
        /// button.
        /// </summary>
        private const float CST_DELAY_SKILL_START_DELAY_PICKPOCKET_OWL = 12f;
        /// <summary>
        /// Shared by the move speed and reroll buttons, which both receive it through
        /// AddButton_HNS.
        /// </summary>
        private const float CST_DELAY_SKILL_START_DELAY_GLOBAL_ABILITY_OWL = 12f;
        private const float CST_DELAY_SKILL_PICKPOCKET_OWL = 10f;
        private const float CST_DELAY_SKILL_MORPH_OWL = 40f;

        //-----------------------------------------------
        // INPUT
        //-----------------------------------------------
        private UICooldownButton morphButton;
        /// <summary>
        /// Set to Notready when the button is built and after a morph, and to Ready by the button's
        /// ready callback; Update highlights the nearest morph target only while it is Ready.
        /// </summary>
        private MorphButtonState morphButtonState;
        public Object target;


        // pickpocket
        private UICooldownButton pickpocketButton;

        // global ability
        private UICooldownButton moveSpeedButton;
        /// <summary>
        /// For this button and moveSpeedButton, UpdateGlobalAbilities overwrites the cooldown and
        /// interactable state from the entity's ability fields.
        /// </summary>
        private UICooldownButton rerollButton;

        // sensor abilities
        private bool isSensorActive = false;
        /// <summary>
        /// Holds the previous sensor ratio, updated only while the near or far state stays the
        /// same; a drop in the ratio while near is what earns a cooldown reduction.
        /// </summary>
        private float lastSensorValue = 0f;
        /// <summary>
        /// Handle of the running C_SensorSound loop, which needs it to be stopped on the same
        /// entity it was started on.
        /// </summary>
        private Coroutine sensorSoundCoroutine;
        //-----------------------------------------------
        // METHOD
        //-----------------------------------------------
        //--------------------------------------
        // Generic
        //--------------------------------------
        public override void Start()
        {
            // Buttons are built before UpdateGlobalAbilities runs, so it has buttons to set; with
            // null fields its checks would skip everything.
            GenerateButtons();
            UpdateGlobalAbilities();

        }
        public override void OnStartRound()
        {
            // A hidden self gets no BGM, no skin, no buttons and no arrow for this round.
            if (EntityManager.Instance.Self.isHidden == false)
            {
                AudioManager.Instance.ForcePlayBGM(AudioManager.EBGM.ArcadeSurvival_InGame);

                UIGame.Instance.SetActiveSkin(UIGame.ESkin.HootAndSeek_Owl);
                // Rebuilds the buttons if a death removed them, then shows morph and pickpocket.
                SetButtonsReady();
                HuntedArrow huntedArrow = ResourceLoadManager.Instance.Instantiate<HuntedArrow>(AddressKey.ADDRESS_KEY_PREFAB_INGAME_SYSTEM_HUNTED_ARROW);
                // This arrow gets EPlayerID.IT only; the one spawned in Update also gets a target
                // transform.
                huntedArrow.Init(EPlayerID.IT);
            }
        }

        public override void OnReset()
        {
            // Resets only the sensor state; the buttons stay as they are.
            ResetRole();
        }

        public override void OnRespawn()
        {
            // As in OnStartRound, a hidden self does not get its buttons back.
            if (EntityManager.Instance.Self.isHidden == false)
                SetButtonsReady();
        }

        /// <summary>
        /// The explicit cast throws InvalidCastException if target is a non-null entity that is not
        /// a Pet.
        /// </summary>
        private bool IsNotOwnPet(EntityControllerBase target){
            return EntityManager.Instance.IsMyPetExists((Pet)target) == false;
        }

        public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
        {
            // Buttons and sensor state are cleared on every death, before the cause is checked.
            CleanButtons();
            CleanRole();

            if (deathReason == EDeathReason.Fall)
            {
                // A fall does not count against the owl.
            }
            else
            {
                // Every cause except Fall ends with GoalOut_HiderDead sent to the game mode.
                GameModeSetup_HNS.Instance.Send_GameIsClear(GameModeSetup_HNS.EResult.GoalOut_HiderDead);
            }
        }


        public override void OnDestroy()
        {
            // Same teardown as OnDeath, but no result is sent.
            CleanButtons();
            CleanRole();
        }

        private void ResetRole()
        {
            // Clearing the flag makes the next near reading count as a state change and start the
            // sound again.
            isSensorActive = false;
            lastSensorValue = 0f;

            if (sensorSoundCoroutine != null)
            {
                EntityManager.Self_Self().StopCoroutine(sensorSoundCoroutine);
            }
        }

        /// <summary>
        /// Unlike ResetRole, this also drops the handle, so later null checks treat the sound as
        /// stopped.
        /// </summary>
        private void CleanRole()
        {
            if (sensorSoundCoroutine != null)
            {
                EntityManager.Self_Self().StopCoroutine(sensorSoundCoroutine);
            }
            isSensorActive = false;
            sensorSoundCoroutine = null;
        }
        /// <summary>
        /// Called every frame; it refreshes the global ability buttons first, then the two skill
        /// buttons and the pickpocket pointer.
        /// </summary>
        public override void Update()
        {
            UpdateGlobalAbilities();


            //pickpocket -----------------------------------------------------------------------------
            #region skill_pickpocket
            if (pickpocketButton != null && pickpocketButton.Interactable == true)
            {
                // True when there is no view cone or nothing to pick up in view, and that value is
                // handed straight to UpdateButton.
                bool hasNoInputObject =
                    EntityManager.Instance.Self.viewCone == null ||
                    EntityManager.Instance.Self.viewCone.CurrentInputObjectPickup == null;
                pickpocketButton.UpdateButton(hasNoInputObject);

            }
            #endregion skill_pickpocket

            //morph ----------------------------------------------------------------------------------
            #region skill_morph
            if (this.morphButton != null && morphButton.Interactable == true)
            {
                // Despite its name, this is true when there is no view cone or no hiding spot in
                // view, the same polarity as hasNoInputObject above.
                bool hasActorToMorph =
                    EntityManager.Instance.Self.viewCone == null ||
                    EntityManager.Instance.Self.viewCone.CurrentInputObjectHidingSpot == null;

                this.morphButton.UpdateButton(hasActorToMorph);

                if (this.morphButtonState == MorphButtonState.Ready)
                {
                    // Highlighting runs only after OnMorphReady and stops once OnMorph sets the
                    // state back to Notready.
                    EntityManager.Instance.Self.HighlightNearestMorphTarget_HNS();
                }
            }
            #endregion skill_morph

            #region pickpocket finger pointing
            // Needs both the take-down animation and a view cone; without either, the canvas and
            // price text stay as they are.
            if (EntityManager.Instance.Self.animTakeDown != null && EntityManager.Instance.Self.viewCone != null)
            {
                // Null means there is no sound target this frame, so the canvas is left where it
                // was.
                var targetController = EntityManager.Instance.Self.viewCone.GetPrioritySoundTarget();
                if (targetController != null)
                {
                    // Assumes Self is an EntityHunter; otherwise the cast throws
                    // InvalidCastException.
                    Transform canvasBody = ((EntityHunter)EntityManager.Instance.Self).canvasTakeDown.transform;

                    // Canvas follows Self at start
                    if (canvasBody.parent == EntityManager.Instance.Self.tf)
                    {
                        // Once it is moved to Self's parent, the check above fails on later
                        // frames, so an arrow is spawned only on the frame the canvas leaves Self.
                        canvasBody.SetParent(EntityManager.Instance.Self.tf.parent);
                        EntityControllerBase target;
                        if (targetController.owner != null)
                        {
                            // A target with no owner still detaches the canvas but gets no arrow.
                            target = targetController.owner;
                            HuntedArrow huntedArrow = ResourceLoadManager.Instance.Instantiate<HuntedArrow>(AddressKey.ADDRESS_KEY_PREFAB_INGAME_SYSTEM_HUNTED_ARROW);
                            huntedArrow.Init(EPlayerID.IT, target.tf);
                        }
                    }

                    // Move canvas position & Update pickpocketButton.text
                    canvasBody.position = targetController.mainTransform.position;
                    // The canvas takes the camera's forward so it faces the same way as the view.
                    canvasBody.forward = EntityManager.Instance.Self.tf_cam.forward;
                    // The pickpocket label shows the price of the current sound target.
                    pickpocketButton.UpdateText(targetController.GetPrice());
                }
            }
            #endregion pickpocket finger pointing
        }

        /// <summary>
        /// Handed to the morph button as its second event: it blocks further highlighting, runs the
        /// base morph, then refreshes the button with false.
        /// </summary>
        private void OnMorph()
        {
            this.morphButtonState = MorphButtonState.Notready;
            OnMorph2();// From HNSHider
            this.morphButton.UpdateButton(false);
        }
        /// <summary>
        /// The morph button's third event; setting Ready lets Update start highlighting targets.
        /// </summary>
        private void OnMorphReady()
        {
            this.morphButtonState = MorphButtonState.Ready;
            this.morphButton.UpdateButton(false);
        }

        /// <summary>
        /// The pickpocket button's click; all work happens in the view cone.
        /// </summary>
        private void OnPickpocket()
        {
            EntityManager.Self_Self().viewCone.OnPickpocket();
        }

        /// <summary>
        /// A ratio of 0.3 or less counts as near. Trace with a reduction of 500 ms: 0.5 stays far
        /// and stores 0.5; 0.25 switches to near and starts the loop, but lastSensorValue stays
        /// 0.5; 0.2 is still near and 0.5 &gt; 0.2, so cooldowns drop by 0.5 s and 0.2 is stored;
        /// 0.22 gives no reduction because 0.2 &gt; 0.22 is false.
        /// </summary>
        public void OnSensorFeedback(float _ratio, int _reduceCooldownMs)
        {
            bool isNear = (_ratio <= 0.3f);

            if (isNear != isSensorActive)
            {
                this.isSensorActive = isNear;

                if (isSensorActive)
                {
                    // ON sound
                    sensorSoundCoroutine = EntityManager.Self_Self().StartCoroutine(C_SensorSound());
                }
                else
                {
                    // OFF sound
                    if (sensorSoundCoroutine != null)
                    {
                        // Turning off plays one last radar sound before the loop stops.
                        AudioManager.Instance.Play3DSfx(ESoundSFX.XR_Radar, EntityManager.Self_Self().tf_cam.position);

                        EntityManager.Self_Self().StopCoroutine(sensorSoundCoroutine);
                    }

                    // The morph speed effect can start again only when the sensor turns off and
                    // the entity's check allows it.
                    if (EntityManager.Self_Self().OnMorphSpeedEffectCheck()){
                        OnMorphSpeedEffectStart();
                    }

                }
            }
            else
            {
                if (isSensorActive)
                {
                    if (_reduceCooldownMs > 0 && lastSensorValue > _ratio)
                    {
                        // Milliseconds to seconds, so 500 becomes 0.5.
                        ReduceButtonCooldowns(_reduceCooldownMs * 0.001f);
                    }
                }

                lastSensorValue = _ratio;
            }
        }

        /// <summary>
        /// Morph, reroll and move speed share the reduction, but the pickpocket button does not;
        /// null-conditional calls skip buttons that CleanButtons removed.
        /// </summary>
        private void ReduceButtonCooldowns(float _reduceCooldownSec)
        {
            morphButton?.ReduceCooldown(_reduceCooldownSec);
            rerollButton?.ReduceCooldown(_reduceCooldownSec);
            moveSpeedButton?.ReduceCooldown(_reduceCooldownSec);
        }

        /// <summary>
        /// Loops until stopped from outside; the interval is read again on each pass, so a change
        /// to HnS_SensorSeconds_Outter applies from the next wait.
        /// </summary>
        IEnumerator C_SensorSound()
        {
            while (true)
            {
                AudioManager.Instance.Play3DSfx(ESoundSFX.XR_Radar, EntityManager.Self_Self().tf_cam.position);

                yield return new WaitForSeconds(GameHandler.Instance.HnS_SensorSeconds_Outter);
            }
        }

        public void ResetAbilities()
        {
            // Resets the view cone modules, then shows the buttons again, building them first if
            // needed.
            EntityManager.Self_Self().viewCone.ResetModules();
            SetButtonsReady();
        }

        #region Communication
        /// <summary>
        /// Field 0 is compared with enum names through ToString, and each branch is a separate if.
        /// Numeric fields use int.Parse, which throws FormatException on text that is not a number,
        /// and a missing field throws IndexOutOfRangeException.
        /// </summary>
        public override void OnReplication(params string[] replicationData)
        {
            // Morph
            if (replicationData[0] == EReplicationRPC.Morph.ToString())
            {
                int targetPlayerPhotonID = int.Parse(replicationData[1]);
                EntityControllerBase target = EntityManager.Instance.GetPlayer(targetPlayerPhotonID);
                OnMorphSuccess(EntityManager.Instance.Self, target, ESkill.HnS_Morph);
                // The effect is placed at self's own position, not at the morph target's.
                OnMorphSuccess2(0.5f,EntityManager.Self_Self().transform.position);
                OnMorphSpeedEffectStart();

            }
            // Bomb arrow
            if (replicationData[0] == EReplicationRPC.HNSArrow.ToString())
            {
                int targetPlayerPhotonID = int.Parse(replicationData[1]);
                
                // A known actor id places the explosion at that entity. Otherwise fields 1 and 2
                // are read as x and y and snapped to the nearest grid position, so field 1 serves
                // as both the id and x.
                if (RGame.TryGetEntityByActorId(targetPlayerPhotonID, out var entity))
                {
                    OnArrowExplodeSuccess(entity.transform.position);
                }
                else{
                    Vector2Int gridPosition = GridHelper.GetClosestGridPosition(new Vector2(int.Parse(replicationData[1]),int.Parse(replicationData[2])));
                    OnArrowExplodeSuccess(gridPosition.Convert().Convert());
                }
            }

            // Bomb trap
            if (replicationData[0] == EReplicationRPC.HNSTrap.ToString())
            {
                // The trap explodes at the grid cell closest to the coordinates sent, not at the
                // exact point.
                Vector2Int gridPosition = GridHelper.GetClosestGridPosition(new Vector2(int.Parse(replicationData[1]),int.Parse(replicationData[2])));
                Cell trapCell = GridHelper.GetCell(gridPosition);
                OnTrapExplodeSuccess(trapCell.Convert().Convert());
            }
            // MoveSpeedActivate
            if (replicationData[0] == EReplicationRPC.HNSMoveSpeedActivate.ToString())
            {
                // Casts the HNSDoge role entry and speeds it up by this role's MoveSpeedEffect.
                HNSDoge newDoge = (HNSDoge)PlayerManager.Instance.GetRole(ERoleIndices.HNSDoge);
                int targetPlayerPhotonID = int.Parse(replicationData[1]);
                EntityControllerBase target = EntityManager.Instance.GetPlayer(targetPlayerPhotonID);
                newDoge.OnMoveSpeedUp(this.MoveSpeedEffect);
            }
            // MoveSpeedDeactivate
            if (replicationData[0] == EReplicationRPC.HNSMoveSpeedDeactivate.ToString())
            {
                HNSDoge newDoge = (HNSDoge)PlayerManager.Instance.GetRole(ERoleIndices.HNSDoge);
                int targetPlayerPhotonID = int.Parse(replicationData[1]);
                EntityControllerBase target = EntityManager.Instance.GetPlayer(targetPlayerPhotonID);
                // Mirrors the activate branch, but calls OnMoveSpeedDown.
                newDoge.OnMoveSpeedDown();
            }

            // Reroll
            if (replicationData[0] == EReplicationRPC.HNSReroll.ToString())
            {
                int targetPlayerPhotonID = int.Parse(replicationData[1]);
                EntityControllerBase target = EntityManager.Instance.GetPlayer(targetPlayerPhotonID);
                // The sender's seed lets this client build the same reroll list that
                // OnGlobalAbility_Clicked_Reroll built locally.
                int fakeSeed = int.Parse(replicationData[2]);
                EntityManager.Instance.Self.viewCone.SetRerollList_HNS(fakeSeed);
            }
            // Pickpocket
            if (replicationData[0] == EReplicationRPC.HNSPickpocket.ToString())
            {
                // Field 1 goes to the view cone unparsed.
                EntityManager.Instance.Self.viewCone.OnPickpocketSuccess(replicationData[1]);
            }
            // DespawnPet
            // For syncronization
            if (replicationData[0] == EReplicationRPC.HNSDespawnPet.ToString())
            {
                int targetPlayerPhotonID = int.Parse(replicationData[1]);
                EntityControllerBase target = EntityManager.Instance.GetPlayer(targetPlayerPhotonID);

                // Throws InvalidCastException if the entity for this id exists but is not a Pet.
                EntityManager.Instance.RequestRemoveCustomEntity((Pet)target);
            }
        }
        #endregion

        #region generate interface
        /// <summary>
        /// Rect slots are 0 morph, 1 move speed, 2 pickpocket and 3 reroll. Positions are fractions
        /// of canvasSize, and utility sizes are 8% of canvasStandardSize.x. With a width of 1920,
        /// utility x is -57.6, interact x is -182.4, and utility buttons are 153.6 wide.
        /// </summary>
        private void GenerateButtons()
        {
            Rect[] rects = new Rect[4];
            float utilityButtonXPos = UIGame.Instance.canvasSize.x * -0.03f;
            float interactButtonXPos = UIGame.Instance.canvasSize.x * -0.095f;
            rects[0] = new Rect(interactButtonXPos, UIGame.Instance.canvasSize.y * 0.02f, 200f, 200f);//interact
            rects[1] = new Rect(utilityButtonXPos, UIGame.Instance.canvasSize.y * -0.8f, UIGame.Instance.canvasStandardSize.x * 0.08f, UIGame.Instance.canvasStandardSize.x * 0.08f);//moveSpeed (left)
            rects[2] = new Rect(interactButtonXPos, UIGame.Instance.canvasSize.y * 0.22f, 200f, 200f);//pickpocket
            rects[3] = new Rect(utilityButtonXPos, UIGame.Instance.canvasSize.y * -0.6f, UIGame.Instance.canvasStandardSize.x * 0.08f, UIGame.Instance.canvasStandardSize.x * 0.08f);//reroll (right)

            // For Turkish the morph button sits at 3% of the height instead of 2%.
            if(ScriptManager.IsTurkish) rects[0] = new Rect(interactButtonXPos, UIGame.Instance.canvasSize.y * 0.03f, 200f, 200f);//interact TR localized
            // Thumb switch
            if (Settings.HandType == ConfigData.EHandType.right)
            {
                // For right-handed play both utility buttons share y -0.8 and differ in x (-0.8
                // and -0.6), forming a row, where the default stacks them in a column at one x.
                rects[1] = new Rect(UIGame.Instance.canvasSize.x * -0.8f, UIGame.Instance.canvasSize.y * -0.8f, UIGame.Instance.canvasStandardSize.x * 0.08f, UIGame.Instance.canvasStandardSize.x * 0.08f);//moveSpeed (left)
                rects[3] = new Rect(UIGame.Instance.canvasSize.x * -0.6f, UIGame.Instance.canvasSize.y * -0.8f, UIGame.Instance.canvasStandardSize.x * 0.08f, UIGame.Instance.canvasStandardSize.x * 0.08f);//reroll (right)
            }

            // Morph Skill Button
            {
                // Every build starts the morph state at Notready, so highlighting waits for
                // OnMorphReady.
                this.morphButtonState = MorphButtonState.Notready;
                this.morphButton = UIGame.Instance.AddButtonTool(rects[0], UIGame.ESkinComponentState.Press,ButtonInputArea.Right);
                this.morphButton.SetParameter(CST_DELAY_SKILL_START_DELAY_MORPH_OWL, false, true, true, default);
                this.morphButton.SetEvents(null, OnMorph, OnMorphReady);

                MorphInteractor actorInteractor = UIGame.Instance.AddActorTool(false, morphButton.tf);
                // The lambda reads the hiding spot each time it is called, so it follows whatever
                // the view cone currently sees.
                actorInteractor.SetInteractor(() => EntityManager.Instance.Self.viewCone.CurrentInputObjectHidingSpot);

                this.morphButton.AddComponent(actorInteractor);
                this.morphButton.SetAssets(UIPack.ECodeString.ingame_hider_skill_morph_owl);
                this.morphButton.UpdateText(STR_UI_SKILLNAME_MORPH_OWL, default);
            }
            // Pickpocket Skill Button
            {
                this.pickpocketButton = UIGame.Instance.AddButtonTool(rects[2], UIGame.ESkinComponentState.Press,ButtonInputArea.Right);
                this.pickpocketButton.SetParameter(CST_DELAY_SKILL_START_DELAY_PICKPOCKET_OWL, false, true, true, default);
                this.pickpocketButton.SetEvents(null, OnPickpocket, null);

                PickpocketInteractor actorInteractor = UIGame.Instance.AddActorTool(false, pickpocketButton.tf);
                // The pickpocket interactor reads ActiveInputObject, while morph reads
                // CurrentInputObjectHidingSpot.
                actorInteractor.SetInteractor(() => EntityManager.Instance.Self.viewCone.ActiveInputObject);
                this.pickpocketButton.AddComponent(actorInteractor);

                this.pickpocketButton.SetAssets(UIPack.ECodeString.ingame_hider_skill_stealth_owl, UIPack.EFontCodeString.ingame_hider_skill_name_stealth);
                this.pickpocketButton.SetNameKeyword(STR_UI_SKILLNAME_PICKPOCKET_OWL).UpdateBaseText();
            }

            // MoveSpeed Button
            {
                // The gold cost comes from the entity's SkillGoldMoveSpeed, and the start delay is
                // the shared global ability delay.
                this.moveSpeedButton = UIGame.Instance.AddButton_HNS(
                    rects[1],
                    UIGame.ESkinComponentState.Press,
                    EntityManager.Instance.Self.SkillGoldMoveSpeed,
                    CST_DELAY_SKILL_START_DELAY_GLOBAL_ABILITY_OWL,
                    true,
                    false,
                    ButtonInputArea.LeftOrRight);
                this.moveSpeedButton.SetAssets(UIPack.ECodeString.ingame_hider_skill_move_owl);
                // Both global ability buttons are built with justUsedGlobalAbility set to true.
                this.moveSpeedButton.justUsedGlobalAbility = true;
                this.moveSpeedButton.SetEvents(
                    null, OnGlobalAbility_Clicked_MoveSpeed, null, null);
            }

            // Reroll Button
            {
                this.rerollButton = UIGame.Instance.AddButton_HNS(
                    rects[3],
                    UIGame.ESkinComponentState.Press,
                    EntityManager.Instance.Self.SkillGoldReroll,
                    CST_DELAY_SKILL_START_DELAY_GLOBAL_ABILITY_OWL,
                    true,
                    false,
                    ButtonInputArea.LeftOrRight);
                this.rerollButton.SetAssets(UIPack.ECodeString.ingame_hider_skill_reroll_owl);
                this.rerollButton.justUsedGlobalAbility = true;
                this.rerollButton.SetEvents(
                    null, OnGlobalAbility_Clicked_Reroll, null, null);
            }
        }
        /// <summary>
        /// GenerateButtons runs in Start; buttons removed on death are generated again here.
        /// </summary>
        private void SetButtonsReady()
        {
            if (morphButton == null)
            {
                GenerateButtons();
            }
            morphButton.SetActive(true);
            pickpocketButton.SetActive(true);
            UpdateGlobalAbilities();
        }
        /// <summary>
        /// Each field is nulled after removal, so Update, the setters and SetButtonsReady all see
        /// the button as gone.
        /// </summary>
        private void CleanButtons()
        {
            UIGame.Instance.RemoveButton(this.morphButton);
            morphButton = null;

            UIGame.Instance.RemoveButton(this.pickpocketButton);
            pickpocketButton = null;

            UIGame.Instance.RemoveButton(this.moveSpeedButton);
            moveSpeedButton = null;
            UIGame.Instance.RemoveButton(this.rerollButton);
            rerollButton = null;
        }
        #endregion generate interface

        #region on_clicked
        // Utility Stat Button Clicks
        private void OnGlobalAbility_Clicked_MoveSpeed()
        {
            Debug.Log("Triggered OnGlobalAbility_Clicked_MoveSpeed");
            // OnSkill runs first. The false and 15 set below last only until the next
            // UpdateGlobalAbilities call in Update, which reapplies the entity's ability fields.
            EntityManager.Self_Self().OnSkill(ESkill.HnS_MoveSpeedUp);
            SetGlobalAbility_Interactable_MoveSpeed(false);
            SetGlobalAbility_Cooldown_MoveSpeed(15);
            // Replicate state change to other clients
            ReplicateData_One("HNS", "MoveSpeedActivate", EntityManager.Self_Self().PhotonID);
        }
        private void OnGlobalAbility_Clicked_Reroll()
        {
            Debug.Log("Triggered OnGlobalAbility_Clicked_Reroll");
            EntityManager.Self_Self().OnSkill(ESkill.HnS_Reroll);
            SetGlobalAbility_Interactable_Reroll(false);
            // One seed is used both for the local list and for the message, so every client rolls
            // the same list.
            int seed = HnSReroll.GenerateFakeSeed();
            EntityManager.Instance.Self.viewCone.SetRerollList_HNS(seed);
            // After the list is rebuilt, the input object that was active gets PointerExit, if
            // there is one.
            EntityManager.Instance.Self.viewCone.ActiveInputObject?.PointerExit();


            SetGlobalAbility_Cooldown_Reroll(20);
            // Replicate state change to other clients
            ReplicateData_One("HNS", "Reroll", EntityManager.Self_Self().PhotonID, seed.ToString());
        }
        #endregion on_clicked


        #region interation

        /// <summary>
        /// The cooldowns pass through HnS_SkillRefund before reaching the buttons, and availability
        /// is copied as it is. Because Update calls this every frame, these entity fields decide
        /// each button's state.
        /// </summary>
        public override void UpdateGlobalAbilities()
        {
            // Null check
            if (rerollButton != null)
            {
                SetGlobalAbility_Cooldown_Reroll(
                    EntityManager.Self_Self().HnS_SkillRefund(
                        EntityManager.Self_Self().ability_CooldownTime_GoldReroll));
                SetGlobalAbility_Interactable_Reroll(EntityManager.Self_Self().ability_IsAvailable_GoldReroll);
            }

            if (moveSpeedButton != null)
            {
                SetGlobalAbility_Cooldown_MoveSpeed(
                    EntityManager.Self_Self().HnS_SkillRefund(
                        EntityManager.Self_Self().ability_CooldownTime_GoldMoveSpeed));
                SetGlobalAbility_Interactable_MoveSpeed(EntityManager.Self_Self().ability_IsAvailable_GoldMoveSpeed);
            }
        }

        /// <summary>
        /// Does nothing after CleanButtons; the same holds for the three setters below.
        /// </summary>
        public void SetGlobalAbility_Cooldown_MoveSpeed(float _cooldown)
        {
            if (moveSpeedButton != null)
            {

                moveSpeedButton.UpdateButton(_cooldown);
            }
        }

        public void SetGlobalAbility_Cooldown_Reroll(float _cooldown)
        {
            if (rerollButton != null)
            {
                rerollButton.UpdateButton(_cooldown);
            }
        }

        public void SetGlobalAbility_Interactable_MoveSpeed(bool _interactable)
        {
            if (moveSpeedButton != null)
            {
                moveSpeedButton.Interactable = _interactable;
            }
        }

        public void SetGlobalAbility_Interactable_Reroll(bool _interactable)
        {
            if (rerollButton != null)
            {
                rerollButton.Interactable = _interactable;
            }
        }
        #endregion interaction
    }
}
