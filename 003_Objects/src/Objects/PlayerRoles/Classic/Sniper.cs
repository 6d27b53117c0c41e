/*
 * Implements the Sniper duck role. It adds a scope skill button and a kill skill button, and it
 * moves a shared HNSSniperCrosshair and a per-player crosshair transform between a Scope and a
 * Kill button state. The UI events EntityScoped, EntityUnscoped and StopHunting call StartScope
 * and StopScope, while round start, meetings and death reset the role through CleanButtons. Start
 * must run first, because it creates the scope button that most later methods rely on, and
 * AssignCrosshair must supply the crosshair transform before StopScope or SwitchToState do
 * anything. The coroutine handles are kept in fields so that each restart replaces the previous
 * run, and CleanRole stops them all and unregisters the events on destroy.
 */
using UnityEngine;

using Cinemachine;
using Coffee.UIExtensions;



using Managers;

using Handlers.GameHandlers.PlayerHandlers;



using Photon.Pun;

using Objects.PlayerRoles.HootAndSeek;
using Handlers.GameHandlers;

namespace Objects.PlayerRoles.Classic
{
    [UnityEngine.Scripting.Preserve]
    [Managers.PlayerManagers.RegisterRole(RoleType.Sniper)]
    public partial class Sniper : Duck
    {
        /// <summary>
        /// Crosshair move speed; Update passes the same 0.9 to RefreshPosition.
        /// </summary>
        public const float CST_SNIPER_CROSSHAIR_MOVESPEED = 0.9f;
        private const float CST_DELAY_SKILL_SCOPEMODE_ON_AUTOMATIC_ROLLBACK = 50f;
        private const float CST_DELAY_SKILL_SCOPEMODE_ON = 1f;
        private const float CST_CROSSHAIR_UPDATE_DELAY = 0.05f;

        private string previousRoom;

        /// <summary>
        /// Either Scope or Kill. IsScoping reports true only while this is Kill, and CleanButtons
        /// and StopScope put it back to Scope.
        /// </summary>
        private HNSSniper.SniperButtonState buttonState;

        /// <summary>
        /// Set by StartScope, StopScope and CleanButtons to mark a button state change that is in
        /// progress.
        /// </summary>
        private bool isButtonStateInTransition;

        /// <summary>
        /// Assigned by AssignCrosshair and cleared by DisposeCrosshair. StopScope, SwitchToState
        /// and the Enter/Exit scope-mode methods return early while it is null.
        /// </summary>
        private Transform crosshairTransform;

        private Animator crosshairAnim;

        /// <summary>
        /// Chooses the branch taken by SwitchToState(Scope). Both that method and CleanButtons
        /// clear it.
        /// </summary>
        private PlayableEntity target;


        /// <summary>
        /// Cached UI for the ABILITY1 scope button. GenerateButtons fills it, so it is set only
        /// after Start.
        /// </summary>
        private UICooldownButton scopeCooldownButton;

        /// <summary>
        /// Handle of the C_CheckForKillTargets run. Its being non-null also gates the stun applied
        /// in SwitchToState.
        /// </summary>
        private Coroutine checkKillCoroutine;


        /// <summary>
        /// Handle of the C_SendCrosshairPosition run started by StartCrosshairCoroutines.
        /// </summary>
        private Coroutine crosshairCoroutine;

        private Coroutine unscopingAfterDelayCoroutine;

        /// <summary>
        /// Set when SwitchToState(Scope) runs with a target, and read back through
        /// IsUnscopingAfterKill.
        /// </summary>
        private bool unscopingAfterKill;

        private Coroutine unscopingAfterKillCoroutine;


        public override string Name
        {
            get
            {
                return "";
            }
        }

        public override string SpotlightText
        {
            get
            {
                return "";
            }
        }

        public override bool HasSpotlightOverride => false;

        public override int Difficulty => 0;

        /// <summary>
        /// This role can use neither vents nor secret passageways.
        /// </summary>
        protected override bool CanVent => false;

        protected override bool CanUseSecretPassageways => false;

        public string PreviousRoom { get => previousRoom; set => previousRoom = value; }




        /// <summary>
        /// The buttons are generated before the handlers are registered, so StartScope and
        /// StopScope always find the scope button. CleanRole removes the same three handlers.
        /// </summary>
        public override void Start()
        {
            base.Start();
            GenerateButtons();
            UI_EventSystem.RegisterEvent(EUIEvent.EntityScoped, StartScope);
            UI_EventSystem.RegisterEvent(EUIEvent.EntityUnscoped, StopScope);
            UI_EventSystem.RegisterEvent(EUIEvent.StopHunting, StopScope);
        }

        /// <summary>
        /// Runs the setup only when the HNS game is not waiting for a round, or when this entity is
        /// a clone. CleanButtons already restarts the crosshair coroutines through StopScope, and
        /// StartCrosshairCoroutines stops any running ones first, so calling it again replaces them
        /// rather than doubling them.
        /// </summary>
        public override void OnStartRound()
        {
            if (!HNSGameManager.Instance.State.IsWaitingForRound || base.State.IsClone)
            {
                base.OnStartRound();
                UI_EventSystem.BroadcastEvent(EUIEvent.SetupSniper);
                UI_EventSystem.RegisterEvent(EUIEvent.Meeting_Start, OnCooldownButtonDone);
                CleanButtons();
                StartCrosshairCoroutines();
            }
        }

        /// <summary>
        /// Meetings and death both drop back to the Scope state and hide the crosshair.
        /// </summary>
        public override void OnMeetingStart(string reporter)
        {
            base.OnMeetingStart(reporter);
            CleanButtons();
        }

        public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
        {
            base.OnDeath(deathReason);
            CleanButtons();
        }

        /// <summary>
        /// Cleans up the role before the base teardown runs.
        /// </summary>
        public override void OnDestroy()
        {
            CleanRole();
            base.OnDestroy();
        }

        /// <summary>
        /// While the cursor is hidden, the shared crosshair follows the mouse position every frame
        /// at move speed 0.9.
        /// </summary>
        public override void Update()
        {
            if (!Cursor.visible)
            {
                HNSSniperCrosshair.Instance.RefreshPosition(UI_MenuController.GetMousePosition(), 0.9f);
            }
            base.Update();
        }


        /// <summary>
        /// Builds two skill buttons. ABILITY1 is the scope button (enabled, hidden, OnScopeClick),
        /// and ABILITY2 is the kill button (disabled, hidden, OnSniperKillClick). The last argument
        /// to CreateTriggerFeedback, 0 or 1, keeps the two buttons' animation triggers apart.
        /// </summary>
        private void GenerateButtons()
        {
            GeneratedButtonData generatedButtonData;
            generatedButtonData = new GeneratedButtonData();
            generatedButtonData.Icon = Resources.Load<Sprite>("UI/Icons/Icons_Classic/icon_Use_Blind");
            generatedButtonData.Enabled = true;
            generatedButtonData.Visible = false;
            generatedButtonData.ButtonText = "";
            generatedButtonData.Delegate = new System.Action(OnScopeClick);
            generatedButtonData.Key = CInputs.CTRLS_ABILITY1;
            generatedButtonData.ButtonCallback = null;
            generatedButtonData.ButtonCallbackHolding = null;
            GeneratedButtonData generatedButtonData1 = generatedButtonData;
            generatedButtonData1.Feedbacks = new MMFeedbacks(this.CreateTriggerFeedback(EAnimParam.SkillFeedback3p, 0));
            generatedButtonData1.FeedbacksUp = new MMFeedbacks(this.CreateTriggerFeedback(EAnimParam.SkillUpFeedback3p, 0));
            generatedButtonData1.FeedbacksDown = new MMFeedbacks(this.CreateTriggerFeedback(EAnimParam.SkillDownFeedback3p, 0));
            PlayerButtonsManager.AddSkillButton(generatedButtonData1);
            // The button is looked up again by its key after it is added, and only the scope
            // button is cached.
            this.scopeCooldownButton = PlayerButtonsManager.GetSkillButton(generatedButtonData1.Key);

            // set movement feedback
            base.SetupMovementButton();

            // A new data object is made for the kill button before any fields are set.
            generatedButtonData = new GeneratedButtonData();
            generatedButtonData.Icon = Resources.Load<Sprite>("UI/Icons/Icons_Classic/Skill_FoxKill_Icon");
            generatedButtonData.Enabled = false;
            generatedButtonData.Visible = false;
            generatedButtonData.ButtonText = "";
            generatedButtonData.Delegate = new System.Action(OnSniperKillClick);
            generatedButtonData.Key = CInputs.CTRLS_ABILITY2;
            generatedButtonData.ButtonCallback = null;
            generatedButtonData.ButtonCallbackHolding = null;
            GeneratedButtonData generatedButtonData2 = generatedButtonData;
            generatedButtonData2.Feedbacks = new MMFeedbacks(this.CreateTriggerFeedback(EAnimParam.SkillFeedback3p, 1));
            generatedButtonData2.FeedbacksUp = new MMFeedbacks(this.CreateTriggerFeedback(EAnimParam.SkillUpFeedback3p, 1));
            generatedButtonData2.FeedbacksDown = new MMFeedbacks(this.CreateTriggerFeedback(EAnimParam.SkillDownFeedback3p, 1));
            PlayerButtonsManager.AddSkillButton(generatedButtonData2);
        }

        /// <summary>
        /// Registered for Meeting_Start in OnStartRound. It drops the scope button's cached data.
        /// </summary>
        public void OnCooldownButtonDone()
        {
            this.scopeCooldownButton.UncacheData();
        }

        /// <summary>
        /// Replays the stored buttonState through SwitchToState.
        /// </summary>
        private void OnButtonHasTransitionedToState()
        {
            this.SwitchToState(this.buttonState);
        }

        /// <summary>
        /// Loads the shared crosshair if it does not exist yet, shows both crosshair objects,
        /// blocks jump and vent, and plays the scope button's feedback (index 0). It then stops the
        /// crosshair coroutines, which also broadcasts ActionDone.
        /// </summary>
        private void StartScope()
        {
            if (HNSSniperCrosshair.Instance == null)
            {
                HNSSniperCrosshair.LoadCrosshair();
            }
            this.crosshairAnim = null;
            this.buttonState = HNSSniper.SniperButtonState.Scope;
            this.isButtonStateInTransition = true;
            this.isJumpAvailable = false;
            this.isVentAvailable = false;
            this.crosshairTransform.gameObject.SetActive(true);
            HNSSniperCrosshair.Instance.gameObject.SetActive(true);
            base.Animation.PlayFeedbackByMessage("SkillFeedback3p", 0);
            this.StopCrosshairCoroutines();
        }

        /// <summary>
        /// Does nothing until a crosshair transform has been assigned.
        /// </summary>
        public void StopScope()
        {
            bool wasScoping;
            if (this.crosshairTransform == null || this.crosshairTransform.gameObject == null)
            {
                return;
            }
            if (HNSSniperCrosshair.Instance == null)
            {
                HNSSniperCrosshair.LoadCrosshair();
            }
            // wasScoping is true when the stored state was anything other than Scope, such as
            // Kill. In that case the transition flag is set and the down feedback plays. When the
            // state was already Scope, as CleanButtons arranges, no feedback plays.
            wasScoping = this.buttonState != HNSSniper.SniperButtonState.Scope;
            this.buttonState = HNSSniper.SniperButtonState.Scope;
            this.crosshairTransform.gameObject.SetActive(false);
            HNSSniperCrosshair.Instance.gameObject.SetActive(false);
            // Restarting here resumes the crosshair position updates that StartScope stopped.
            this.StartCrosshairCoroutines();
            if (!wasScoping)
            {
                this.isButtonStateInTransition = false;
            }
            else
            {
                this.isButtonStateInTransition = true;
                base.Animation.PlayFeedbackByMessage("SkillDownFeedback3p", 0);
            }
        }

        public bool IsScoping()
        {
            return this.buttonState == HNSSniper.SniperButtonState.Kill;
        }

        /// <summary>
        /// Hides the cursor, shows the CrosshairScopeMask child, and turns the aiming animation
        /// flag on.
        /// </summary>
        public void OnEnterScopeModeWithCrosshair()
        {
            if (this.crosshairTransform == null)
            {
                return;
            }
            CursorManager.Visible = false;
            this.crosshairTransform.Find("CrosshairScopeMask").gameObject.SetActive(true);
            this.isJumpAvailable = false;
            this.isVentAvailable = false;
            Animation.SetBool("b_Duck_Aiming", true);
        }

        /// <summary>
        /// Restores the cursor, hides the mask and clears the aiming flag. Jump and vent
        /// availability are set to false here as well.
        /// </summary>
        public void OnExitScopeModeWithCrosshair()
        {
            if (this.crosshairTransform == null)
            {
                return;
            }
            CursorManager.Visible = true;
            this.crosshairTransform.Find("CrosshairScopeMask").gameObject.SetActive(false);
            this.isJumpAvailable = false;
            this.isVentAvailable = false;
            Animation.SetBool("b_Duck_Aiming", false);
        }

        /// <summary>
        /// Loads the crosshair lazily, and bails out if either the crosshair transform or the
        /// shared instance is still missing.
        /// </summary>
        public void SwitchToState(HNSSniper.SniperButtonState _state)
        {
            if (HNSSniperCrosshair.Instance == null)
            {
                HNSSniperCrosshair.LoadCrosshair();
            }
            if (this.crosshairTransform == null || HNSSniperCrosshair.Instance == null)
            {
                return;
            }
            if (_state == HNSSniper.SniperButtonState.Scope)
            {
                // With no target, the ABILITY1 UI button is reactivated and the scope cooldown is
                // forced to 50.
                if (this.target == null)
                {
                    UIButton buttonByKeyID = UI_ButtonsController.GetButtonByKeyID(CInputs.CTRLS_ABILITY1);
                    if (buttonByKeyID != null)
                    {
                        buttonByKeyID.Activate();
                    }
                    this.scopeCooldownButton.ForceCooldown(50f);
                }
                else
                {
                    // With a target, the crosshair is faded. If a kill check is running and the
                    // target's owner has state, a Stun disruption of 2 is applied.
                    this.unscopingAfterKill = true;
                    HNSSniperCrosshair.Instance.FadeCrosshair(false);
                    if (this.checkKillCoroutine != null)
                    {
                        PlayableEntity targetEntity = this.target.GetComponent<PlayableEntity>();
                        if (targetEntity != null)
                        {
                            Player owner = targetEntity.GetOwner();
                            if ((owner == null ? false : owner.State != null))
                            {
                                Manager_DisruptionInspections.Instance.SetAbilityDisruption(EAbilityDisruptions.Stun, 2f);
                            }
                        }
                    }
                }
                this.target = null;
                // Any earlier unscoping run is stopped, so at most one runs. A new one starts only
                // while the crosshair is active in the hierarchy.
                if (this.unscopingAfterKillCoroutine != null)
                {
                    base.StopCoroutine(this.unscopingAfterKillCoroutine);
                    this.unscopingAfterKillCoroutine = null;
                }
                if (this.crosshairTransform.gameObject.activeInHierarchy)
                {
                    this.unscopingAfterKillCoroutine = base.StartCoroutine(this.C_UnscopingAfterKill());
                }
            }
            else if (_state == HNSSniper.SniperButtonState.Kill)
            {
                // Kill shows the crosshair and restarts C_CheckForKillTargets, replacing any
                // earlier run.
                this.crosshairTransform.gameObject.SetActive(true);
                HNSSniperCrosshair.Instance.gameObject.SetActive(true);
                if (this.checkKillCoroutine != null)
                {
                    base.StopCoroutine(this.checkKillCoroutine);
                    this.checkKillCoroutine = null;
                }
                this.checkKillCoroutine = base.StartCoroutine(this.C_CheckForKillTargets());
                base.Animation.SetBool("b_Duck_Aiming", true);
            }
            // Every state, including one that matches neither branch, refreshes the movement
            // button.
            base.SetupMovementButton();
        }

        private void CleanButtons()
        {
            // Setting Scope first makes StopScope see wasScoping as false. As a result it clears
            // the transition flag and skips the SkillDownFeedback3p feedback.
            this.buttonState = HNSSniper.SniperButtonState.Scope;
            this.isButtonStateInTransition = false;
            this.StopScope();
            this.target = null;
        }

        /// <summary>
        /// Also caches the crosshair's Animator. If abilities are disrupted, it leaves scope mode
        /// and disables the scope button. Otherwise StopScope, which can now run, hides the
        /// crosshair and starts the coroutines.
        /// </summary>
        public void AssignCrosshair(Transform _transform)
        {
            this.crosshairTransform = _transform;
            this.crosshairAnim = this.crosshairTransform.GetComponent<Animator>();
            this.scopeCooldownButton.UncacheData();
            if (this.scopeCooldownButton.IsPlayerAbilityDisrupted())
            {
                this.OnExitScopeModeWithCrosshair();
                this.scopeCooldownButton.Deactivate();
            }
            else
            {
                this.StopScope();
            }
            HNSSniperCrosshair.Instance.UpdateCrosshair(base.Name);
        }

        /// <summary>
        /// After this, the scope methods that check crosshairTransform return early.
        /// </summary>
        public void DisposeCrosshair()
        {
            this.crosshairTransform = null;
            this.crosshairAnim = null;
        }

        public bool IsUnscopingAfterKill()
        {
            return this.unscopingAfterKill;
        }

        private void CleanRole()
        {
            UI_EventSystem.UnregisterEvent(EUIEvent.EntityScoped, new UIEventHandler(this.StartScope));
            UI_EventSystem.UnregisterEvent(EUIEvent.EntityUnscoped, new UIEventHandler(this.StopScope));
            UI_EventSystem.UnregisterEvent(EUIEvent.StopHunting, new UIEventHandler(this.StopScope));
            UI_EventSystem.UnregisterEvent(EUIEvent.Meeting_Start, new UIEventHandler(this.OnCooldownButtonDone));
            // StopCrosshairCoroutines already nulls crosshairCoroutine and checkKillCoroutine, so
            // the later StopRoleCoroutine calls on them do nothing. unscopingAfterDelayCoroutine
            // is stopped only here.
            this.StopCrosshairCoroutines();
            this.scopeCooldownButton.UncacheData();
            this.StopRoleCoroutine(ref this.crosshairCoroutine);
            this.StopRoleCoroutine(ref this.unscopingAfterDelayCoroutine);
            this.StopRoleCoroutine(ref this.unscopingAfterKillCoroutine);
            this.StopRoleCoroutine(ref this.checkKillCoroutine);
        }

        /// <summary>
        /// Takes the field by ref so the field itself is nulled, which makes repeated calls no-ops.
        /// </summary>
        private void StopRoleCoroutine(ref Coroutine _coroutine)
        {
            if (_coroutine != null)
            {
                base.StopCoroutine(_coroutine);
                _coroutine = null;
            }
        }

        public void StartCrosshairCoroutines()
        {
            // While abilities are disrupted, the coroutines are stopped instead of started.
            if (this.scopeCooldownButton.IsPlayerAbilityDisrupted())
            {
                this.StopCrosshairCoroutines();
            }
            else
            {
                if (this.checkKillCoroutine != null)
                {
                    base.StopCoroutine(this.checkKillCoroutine);
                    this.checkKillCoroutine = null;
                }
                if (this.crosshairCoroutine != null)
                {
                    base.StopCoroutine(this.crosshairCoroutine);
                    this.crosshairCoroutine = null;
                }
                // In effect, SetupSniper is broadcast only for the actor, and only when the event
                // system exists.
                if ((!base.IsActor || UI_EventSystem.Instance != null))
                {
                    UI_EventSystem eventSystem = UI_EventSystem.Instance;
                    if (base.IsActor)
                    {
                        eventSystem.BroadcastPendingEvent(EUIEvent.SetupSniper, null);
                    }
                }
                Vector3 globalPosition = Players.Duck.GlobalPosition;
                // Equals compares the two positions component by component. When they differ, the
                // crosshair moves to the duck's x and y, keeps its own z, and the scope button is
                // enabled. When they match, the button is disabled.
                if (!UI_MenuController.GetMousePosition().Equals(globalPosition))
                {
                    this.crosshairTransform.position = new Vector3(globalPosition.x, globalPosition.y, this.crosshairTransform.position.z);
                    this.scopeCooldownButton.Activate();
                }
                else
                {
                    this.scopeCooldownButton.Deactivate();
                }
                this.crosshairCoroutine = base.StartCoroutine(this.C_SendCrosshairPosition());
            }
        }

        public void StopCrosshairCoroutines()
        {
            if (this.checkKillCoroutine != null)
            {
                base.StopCoroutine(this.checkKillCoroutine);
                this.checkKillCoroutine = null;
            }
            if (this.crosshairCoroutine != null)
            {
                base.StopCoroutine(this.crosshairCoroutine);
                this.crosshairCoroutine = null;
            }
            // ActionDone is broadcast whenever the event system exists, even if no coroutine was
            // running.
            if (UI_EventSystem.Instance != null)
            {
                UI_EventSystem.Instance.BroadcastPendingEvent(EUIEvent.ActionDone, null);
            }
        }

        /// <summary>
        /// Restores the duck's look and controls, then resets the crosshair. Only the actor gets
        /// the M1/scope button changes and the SetButton "3" event.
        /// </summary>
        private void ResetRole()
        {
            this.UI.InitializeDuck();
            base.SetTexture(0, HNSGameManager.Instance.GetMaterialForTexture(this.ClothType).mainTexture);
            this.IsControlDeactivated = false;
            this.meshBody.enabled = true;
            this.meshHat.enabled = true;
            this.meshEyes.enabled = true;
            this.UI.SetPlayerBGColor(this.playerBGColor);
            this.HideBlood();
            if (HNSSniperCrosshair.Instance == null)
            {
                HNSSniperCrosshair.LoadCrosshair();
            }
            if (this.IsActor)
            {
                UI_ButtonsController.GetButtonByKeyID(CInputs.CTRLS_M1).Activate();
                this.scopeCooldownButton.Deactivate();
                UI_EventSystem.Instance.BroadcastPendingEvent(EUIEvent.SetButton, "3");
            }
            base.ToggleRagDollMode(false);
            // The shared crosshair stays visible only for the actor holding the role token.
            HNSSniperCrosshair.Instance.gameObject.SetActive((this.IsActor ? this.HasRoleToken() : false));
            // This is the same disrupted-or-StopScope choice that AssignCrosshair makes.
            if (this.scopeCooldownButton.IsPlayerAbilityDisrupted())
            {
                this.OnExitScopeModeWithCrosshair();
                this.scopeCooldownButton.Deactivate();
            }
            else
            {
                this.StopScope();
            }
        }
    }
}
