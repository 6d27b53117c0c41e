/*
 * Runs the Hoot and Seek sniper hunter: a scope button toggles a scoped mode, and while scoped a
 * kill button broadcasts a sniper censor notice for the current target. buttonState holds
 * ReadyToScope or Scoping, and isButtonStateInTransition gates input. Update reads the special1
 * key only when no toggle is pending, and each toggle passes through cooldown callbacks on the
 * scope button that finally set the state and clear the flag. Round start and respawn reset the
 * buttons and start the crosshair coroutines. Reset, death and destroy stop the coroutines,
 * unscope and restore the shortcut bindings, and destroy also removes the buttons. One per-frame
 * coroutine moves a crosshair over the assigned target and sets its Visible flag by target kind,
 * while another locks the kill button while any room player is in a hiding hole.
 */
using Managers.GameManagers;
using Handlers.GameHandlers.PlayerHandlers;
using Assets.CoreScripts;
using System;
using System.Collections;
using I2.Loc;
using Managers;
using Managers.PlayerManagers;
using Photon.Pun;
using UnityEngine;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.HootAndSeek;

[Preserve]
[RegisterRole(RoleType.HNSSniper)]
public class HNSSniper : HNSHunter
{
	/// <summary>
	/// buttonState picks both what the scope key does in Update and which crosshair action the
	/// scope button's done callback takes.
	/// </summary>
	public enum SniperButtonState
	{
		ReadyToScope,
		Scoping,
		/// <summary>The classic sniper's names of the two states.</summary>
		Scope = ReadyToScope,
		Kill = Scoping
	}

	private const float CST_DELAY_SKILL_START_DELAY_KILL_SNIPER = 4f;

	private const float CST_DELAY_SKILL_DELAY_KILL_SNIPER = 15f;

	private const float CST_DELAY_SKILL_SCOPEMODE_ON_AUTOMATIC_ROLLBACK = 50f;

	private const float CST_DELAY_SKILL_SCOPEMODE_ON = 1f;

	private const float CST_DELAY_SKILL_SCOPEMODE_OFF = 10f;

	private string previousRoom;

	private SniperButtonState buttonState;

	/// <summary>
	/// True while a toggle waits on a cooldown callback; while it is set, Update ignores the scope
	/// key, and SwitchToState only acts while it is set.
	/// </summary>
	private bool isButtonStateInTransition;

	/// <summary>
	/// Cast to EObjectFollowTarget to choose how target_p is cast and which Visible rule the
	/// crosshair follows.
	/// </summary>
	private byte crosshairId;

	private Transform crosshairTransform;

	private Animator crosshairAnim;

	/// <summary>
	/// Set by AssignCrosshair to a HootPlayerController, MimicController or SurpriseOutline;
	/// because it is typed UnityEngine.Object, a destroyed target compares equal to null and ends
	/// the crosshair loop.
	/// </summary>
	private UnityEngine.Object target;

	private UICooldownButton scopeCooldownButton;

	private UICooldownButton killButton;

	private Coroutine checkKillCoroutine;

	private Coroutine crosshairCoroutine;

	private Coroutine unscopingAfterDelayCoroutine;

	/// <summary>
	/// While true, StartScope skips the 4 second kill cooldown and OnKillClick takes the
	/// OnScopeClick path instead of shooting.
	/// </summary>
	private bool unscopingAfterKill;

	private Coroutine unscopingAfterKillCoroutine;

	public override string Name => GameManager.Locale.Get("roleSniper");

	public override string SpotlightText => GameManager.Locale.Get("roleSniperSpotlight");

	public override ESoundSFX IntroSound => ESoundSFX.IntroSniper;

	public string PreviousRoom
	{
		get
		{
			return previousRoom;
		}
		set
		{
			previousRoom = value;
		}
	}

	public override bool DidWin(RoleType winnerRole)
	{
		// A hunter: it wins when the hunters do.
		return winnerRole == RoleType.Hunter || winnerRole == RoleType.HNSSniper;
	}

	/// <summary>
	/// SetButtonsReady, run on round start and respawn, later sets both cooldowns to 0.
	/// </summary>
	public override void Start()
	{
		GenerateButtons();
		killButton.SetSecondsToCooldown(15f);
	}

	public override void OnStartRound()
	{
		ResetRole();
	}

	public override void OnReset()
	{
		CleanRole();
	}

	public override void OnRespawn()
	{
		ResetRole();
	}

	public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
	{
		CleanRole();
	}

	public override void OnDestroy()
	{
		CleanRole();
		CleanButtons();
	}

	private void ResetRole()
	{
		SetButtonsReady();
		StartCrosshairCoroutines();
	}

	/// <summary>
	/// StopScope runs last, so the StopAllCooldowns call above does not cancel the 10 second
	/// unscope cooldown that StopScope itself starts.
	/// </summary>
	private void CleanRole()
	{
		ConfigureSkill(ERoleSkillType.scope, EShortcutType.special1);
		ConfigureSkill(ERoleSkillType.primaryAction, EShortcutType.special2);
		StopCrosshairCoroutines();
		StopRoleCoroutine(ref checkKillCoroutine);
		StopRoleCoroutine(ref unscopingAfterDelayCoroutine);
		StopRoleCoroutine(ref unscopingAfterKillCoroutine);
		unscopingAfterKill = false;
		if (isButtonStateInTransition)
		{
			if (isButtonStateInTransition)
			{
				OnButtonHasTransitionedToState();
			}
			scopeCooldownButton.StopAllCooldowns();
		}
		StopScope();
	}

	public override void Update()
	{
		base.Update();
		// While a toggle's cooldown chain is pending, no key is read, so a second press cannot
		// start a competing toggle.
		if (isButtonStateInTransition)
		{
			return;
		}
		switch (buttonState)
		{
		case SniperButtonState.ReadyToScope:
			if (GameInput.GetKeyUp(InputKeys.ActionSpecial1))
			{
				StartScope();
			}
			break;
		case SniperButtonState.Scoping:
			if (GameInput.GetKeyUp(InputKeys.ActionSpecial1))
			{
				StopScope();
			}
			break;
		}
	}

	/// <summary>
	/// The state does not become Scoping here: the 50 second cooldown carries
	/// SwitchToState(Scoping) as its callback, and that runs a 1 second cooldown before setting
	/// Scoping and clearing the flag.
	/// </summary>
	private void StartScope()
	{
		if (hasStarted)
		{
			isButtonStateInTransition = true;
			scopeCooldownButton.SetSecondsToCooldown(50f, SwitchToState, SniperButtonState.Scoping, stopCurrentCooldown: true);
			AudioManager.PlayRoleSFX(ESoundSFX.Toggle1);
			// While scoping, the scope shortcut turns into a cancel and the kill shortcut is
			// unbound.
			ConfigureSkill(ERoleSkillType.scope, EShortcutType.special1, UIShortcutsControllerGame.EInteractionType.Cancel);
			ConfigureSkill(ERoleSkillType.primaryAction, EShortcutType.none, UIShortcutsControllerGame.EInteractionType.None);
			if (!unscopingAfterKill)
			{
				killButton.SetSecondsToCooldown(4f);
			}
			MapController mapController = roleObject.MapController;
			// The query takes an array of origins, and only the head is given; it falls back to
			// the zero vector when the avatar has no base parts. Only downed MapPlayers pass the
			// filter, with range 10.
			Vector3[] headPositions = new Vector3[1];
			PlayerAvatar.BaseParts baseParts = base.PlayerAvatar.GetBaseParts();
			headPositions[0] = ((baseParts != null) ? baseParts.head.position : default(Vector3));
			mapController.SetVisibilityOnRangeWithTag(headPositions, "HootFinder", roleObject, (MapObject _mapObject) => _mapObject is MapPlayer mapPlayer && mapPlayer.IsDowned, 10f, null, PlayerManager.ELayerMask.Default, _enableCulling: false);
			SwitchAbilitiesEffectsState(_enableState: true, _ignoreOwnership: true);
			AudioManager.PlayRoleSFX(ESoundSFX.SniperEnterScope);
		}
	}

	/// <summary>
	/// A dead sniper settles at once: the flag is cleared, cooldowns are stopped and shortcuts are
	/// restored. A live one waits on a 10 second cooldown that ends in ReadyToScope. Both paths
	/// then hide the crosshair, reset the HootFinder query set by StartScope and turn effects off.
	/// </summary>
	private void StopScope()
	{
		if (!hasStarted)
		{
			return;
		}
		isButtonStateInTransition = true;
		if (isDead)
		{
			isButtonStateInTransition = false;
			scopeCooldownButton.StopAllCooldowns();
			OnExitScopeModeWithCrosshair();
			ConfigureSkill(ERoleSkillType.scope, EShortcutType.special1);
			ConfigureSkill(ERoleSkillType.primaryAction, EShortcutType.special2);
		}
		else
		{
			AudioManager.PlayRoleSFX(ESoundSFX.Toggle2);
			// The 10 second unscope cooldown ends by setting buttonState back to ReadyToScope and
			// clearing the transition flag, reopening input.
			scopeCooldownButton.SetSecondsToCooldown(10f, delegate
			{
				buttonState = SniperButtonState.ReadyToScope;
				OnButtonHasTransitionedToState();
			});
		}
		OnExitScopeModeWithCrosshair();
		AudioManager.PlayRoleSFX(ESoundSFX.SniperLeaveScope);
		roleObject.MapController.FogObject.UnitVisibilitySystem.ResetVisibilityQueryForTag("HootFinder");
		SwitchAbilitiesEffectsState(_enableState: false, _ignoreOwnership: true);
	}

	public void OnEnterScopeModeWithCrosshair()
	{
		crosshairTransform.gameObject.SetActive(value: true);
	}

	public void OnExitScopeModeWithCrosshair()
	{
		crosshairTransform.gameObject.SetActive(value: false);
	}

	/// <summary>
	/// Called only from OnKillClick while unscopingAfterKill is set. In ReadyToScope it pushes the
	/// scope cooldown to its next step; in Scoping it only plays a sound and leaves the flag set.
	/// </summary>
	private void OnScopeClick()
	{
		isButtonStateInTransition = true;
		switch (buttonState)
		{
		case SniperButtonState.ReadyToScope:
			scopeCooldownButton.ForceToNextStep();
			break;
		case SniperButtonState.Scoping:
			AudioManager.PlayRoleSFX(ESoundSFX.Toggle1);
			break;
		}
	}

	/// <summary>
	/// Callback of the 50 second scope cooldown; it is dropped when no transition is pending. The
	/// ReadyToScope branch does not assign buttonState: only StopScope's unscope cooldown and
	/// SetButtonsReady set ReadyToScope.
	/// </summary>
	public void SwitchToState(SniperButtonState _state)
	{
		if (!isButtonStateInTransition)
		{
			return;
		}
		switch (_state)
		{
		case SniperButtonState.ReadyToScope:
			killButton.StopAllCooldowns();
			scopeCooldownButton.SetIcon(EAbilityContext.ScopeOn);
			scopeCooldownButton.SetSecondsToCooldown(1f, OnButtonHasTransitionedToState);
			ConfigureSkill(ERoleSkillType.scope, EShortcutType.special1);
			ConfigureSkill(ERoleSkillType.primaryAction, EShortcutType.special2);
			break;
		case SniperButtonState.Scoping:
			scopeCooldownButton.SetIcon(EAbilityContext.ScopeOff);
			scopeCooldownButton.SetSecondsToCooldown(1f, delegate
			{
				// Entering scope ends by setting buttonState to Scoping and restarting crosshair
				// tracking.
				buttonState = SniperButtonState.Scoping;
				StartCrosshairCoroutines();
				OnButtonHasTransitionedToState();
			});
			break;
		}
	}

	/// <summary>
	/// Last step of the scope button's done callback: when the sniper is dead, both buttons are
	/// locked.
	/// </summary>
	public void OnCooldownButtonDone()
	{
		if (isDead)
		{
			scopeCooldownButton.SetLocked(_lock: true);
			killButton.SetLocked(_lock: true);
		}
	}

	private void OnButtonHasTransitionedToState()
	{
		isButtonStateInTransition = false;
	}

	/// <summary>
	/// Done callback of the kill button, which does nothing unless scoped. The shot starts the 50
	/// second scope cooldown, which calls SwitchToState(ReadyToScope).
	/// </summary>
	private void OnKillClick()
	{
		if (buttonState != SniperButtonState.Scoping)
		{
			return;
		}
		isButtonStateInTransition = true;
		if (unscopingAfterKill)
		{
			OnScopeClick();
			return;
		}
		scopeCooldownButton.SetSecondsToCooldown(50f, SwitchToState, SniperButtonState.ReadyToScope);
		AudioManager.PlayRoleSFX(ESoundSFX.Toggle1);
		AudioManager.PlayRoleSFX(ESoundSFX.RoleSkillSniperShoot);
		MapController mapController = roleObject.MapController;
		// The notice names the entity the target resolves to. With no recognised target, the
		// sniper's own entity is named, and PixelHitFX plays at its head or at the zero vector.
		EntityControllerBase entityControllerBase;
		if (target is EntityControllerBase targetEntity)
		{
			entityControllerBase = targetEntity;
			mapController.CreateMapEffectAndFXOnMapPlayer(entityControllerBase.PlayerNetworkId);
		}
		else if (target is HuntedController huntedController)
		{
			entityControllerBase = huntedController.EntityControllerBase;
			mapController.CreateMapEffectAndFXOnMapPlayer(entityControllerBase.PlayerNetworkId);
		}
		else
		{
			entityControllerBase = roleObject;
			PlayerAvatar.BaseParts baseParts = base.PlayerAvatar.GetBaseParts();
			mapController.CreateMapEffectFX("PixelHitFX", (baseParts == null) ? Vector3.zero : baseParts.head.position, entityControllerBase);
		}
		Command command = new HootCensorNoticeCommand(((HootPlayerController)entityControllerBase).GetNickname(), ECensorType.Sniper, entityControllerBase.PlayerNetworkId);
		// Each client applies the broadcast locally from its JSON form; only the master also sends
		// it to all clients.
		HootBroadcastCommand hootBroadcastCommand = new HootBroadcastCommand(new CommandInfo(command));
		base.RoleManager.OnCommandReceived(hootBroadcastCommand.ToJson());
		if (NetworkManager.IsMaster)
		{
			base.RoleManager.SendCommand(hootBroadcastCommand, ECommandReceiver.AllClients);
		}
	}

	/// <summary>
	/// After 15 seconds it restores the shortcuts and clears the scope cooldowns before StopScope,
	/// so StopScope's 10 second cooldown is the only one still running.
	/// </summary>
	private IEnumerator C_UnscopingAfterDelay()
	{
		yield return new WaitForSeconds(15f);
		ConfigureSkill(ERoleSkillType.scope, EShortcutType.special1);
		ConfigureSkill(ERoleSkillType.primaryAction, EShortcutType.special2);
		scopeCooldownButton.StopAllCooldowns();
		StopScope();
	}

	/// <summary>
	/// After 15 seconds it leaves after-kill mode, gives the kill button a 4 second cooldown and
	/// unscopes.
	/// </summary>
	private IEnumerator C_UnscopingAfterKill()
	{
		yield return new WaitForSeconds(15f);
		unscopingAfterKill = false;
		killButton.SetSecondsToCooldown(4f);
		StopScope();
	}

	/// <summary>
	/// While dead it yields M.FGUWS(0.1f) on each pass. It then checks up to 10 times, yielding
	/// M.FGUWS(0.25f) between checks: a room player in a hiding hole locks the kill button, and
	/// none unlocks it and ends the loop. If all 10 checks find one, the coroutine ends with the
	/// button still locked.
	/// </summary>
	private IEnumerator C_CheckForKillTargets()
	{
		while (isDead)
		{
			yield return M.FGUWS(0.1f);
		}
		int count = 0;
		while (count < 10)
		{
			if (base.RoomController.PlayerControllers.Find((PlayerController target) => base.RoleManager.PlayerInHidingHole(target.NetworkId)) != null)
			{
				killButton.SetLocked(_lock: true);
			}
			else
			{
				killButton.SetLocked(_lock: false);
				break;
			}
			yield return M.FGUWS(0.25f);
			count++;
		}
	}

	/// <summary>
	/// Stopping first keeps at most one crosshair loop running.
	/// </summary>
	public void StartCrosshairCoroutines()
	{
		StopCrosshairCoroutines();
		crosshairCoroutine = StartCoroutine(C_SendCrosshairPosition());
		checkKillCoroutine = StartCoroutine(C_CheckForKillTargets());
	}

	/// <summary>
	/// Only the crosshair loop is stopped here; CleanRole stops checkKillCoroutine itself.
	/// </summary>
	public void StopCrosshairCoroutines()
	{
		StopRoleCoroutine(ref crosshairCoroutine);
	}

	private IEnumerator C_SendCrosshairPosition()
	{
		// Lets StartCoroutine return so the handle is stored before the loop checks it.
		yield return null;
		// Waits, in this order, until the sniper is alive, a target is assigned and target_pos is
		// set.
		while (isDead)
		{
			yield return null;
		}
		while (target == null)
		{
			yield return null;
		}
		while (target_pos == null)
		{
			yield return null;
		}
		// For players, Visible is set true then false on the target's Animator. For mimics and
		// surprises, Visible is set true on the target's Anim, then false on the Animator found on
		// its GameObject.
		Animator crosshairAnim = null;
		switch ((EObjectFollowTarget)crosshairId)
		{
		case EObjectFollowTarget.Player:
			if (((Component)target).TryGetComponent<Animator>(out crosshairAnim))
			{
				crosshairAnim.SetBool("Visible", value: true);
				crosshairAnim.SetBool("Visible", value: false);
			}
			break;
		case EObjectFollowTarget.Mimic:
			if (((MimicController)target).Anim != null)
			{
				((MimicController)target).Anim.SetBool("Visible", value: true);
			}
			if (((Component)target).TryGetComponent<Animator>(out crosshairAnim))
			{
				crosshairAnim.SetBool("Visible", value: false);
			}
			break;
		case EObjectFollowTarget.Surprise:
			if (((SurpriseOutline)target).Anim != null)
			{
				((SurpriseOutline)target).Anim.SetBool("Visible", value: true);
			}
			if (((Component)target).TryGetComponent<Animator>(out crosshairAnim))
			{
				crosshairAnim.SetBool("Visible", value: false);
			}
			break;
		}
		Vector3 crosshairPosition = default(Vector3);
		// Runs once per frame until the handle is cleared or the target is null or destroyed.
		while (this.crosshairCoroutine != null && target != null)
		{
			if (crosshairAnim != null)
			{
				// Each frame, Visible is cleared and then set from the target's current status:
				// the player's map object is downed, the mimic is in a hiding hole, or the
				// surprise is in the Present state.
				if (crosshairAnim.GetBool("Visible"))
				{
					crosshairAnim.SetBool("Visible", value: false);
				}
				switch ((EObjectFollowTarget)crosshairId)
				{
				case EObjectFollowTarget.Player:
					if (((HootPlayerController)target).MapObject != null)
					{
						crosshairAnim.SetBool("Visible", ((HootPlayerController)target).MapObject.IsDowned);
					}
					break;
				case EObjectFollowTarget.Mimic:
					crosshairAnim.SetBool("Visible", ((MimicController)target).IsInHidingHole);
					break;
				case EObjectFollowTarget.Surprise:
					crosshairAnim.SetBool("Visible", ((SurpriseOutline)target).State == SurpriseOutline.EState.Present);
					break;
				}
			}
			// Follows target_pos on x and y but keeps the crosshair's own z. For example, a target
			// at (3, 5, 0) and a crosshair z of -1 give (3, 5, -1).
			crosshairPosition.x = target_pos.position.x;
			crosshairPosition.y = target_pos.position.y;
			crosshairPosition.z = crosshairTransform.position.z;
			crosshairTransform.position = crosshairPosition;
			yield return null;
		}
	}

	/// <summary>
	/// The target comes from casting target_p according to the id; an unknown id keeps the previous
	/// target. The crosshair ends inactive until OnEnterScopeModeWithCrosshair shows it.
	/// </summary>
	public void AssignCrosshair(byte _crosshairId, Transform _transform)
	{
		crosshairId = _crosshairId;
		crosshairTransform = _transform;
		crosshairTransform.gameObject.SetActive(value: true);
		switch ((EObjectFollowTarget)crosshairId)
		{
		case EObjectFollowTarget.Player:
			target = ((HootPlayerController)target_p);
			break;
		case EObjectFollowTarget.Mimic:
			target = ((MimicController)target_p);
			break;
		case EObjectFollowTarget.Surprise:
			target = ((SurpriseOutline)target_p);
			break;
		}
		crosshairTransform.gameObject.SetActive(value: false);
	}

	/// <summary>
	/// With target cleared, the crosshair loop ends on its next frame.
	/// </summary>
	public void DisposeCrosshair()
	{
		target = null;
	}

	public bool IsUnscopingAfterKill()
	{
		return unscopingAfterKill;
	}

	private void GenerateButtons()
	{
		// Scope button: its done callback shows the crosshair in ReadyToScope and hides it in
		// Scoping, then locks both buttons if the sniper is dead.
		HNSButtonGenerator.GenerateButton<UICooldownButton>("UI/InGame/ButtonGeneric", delegate(UICooldownButton _button)
		{
			_button.SetBackgroundColorEnable(new Color[2]
			{
				new Color(1f, 1f, 1f),
				new Color(1f, 1f, 1f)
			});
			_button.SetBackgroundColorDisable(new Color[2]
			{
				new Color(1f, 1f, 1f),
				new Color(1f, 1f, 1f)
			});
			_button.SetIconColorsEnable(new Color[2]
			{
				new Color(1f, 1f, 1f),
				new Color(1f, 1f, 1f)
			});
			_button.SetIconColorsDisable(new Color[2]
			{
				new Color(1f, 1f, 1f),
				new Color(1f, 1f, 1f)
			});
			_button.SetIcon(EAbilityContext.ScopeOn, EAbilityContext.ScopeOff);
			_button.SetParticleColor(new Color(0.96f, 0.44f, 0f, 0.15f));
			_button.SetParticleEmissionMaxRate(50f);
			_button.SetParticleSize(0.35f);
			_button.SetCallbackDone(delegate
			{
				switch (buttonState)
				{
				case SniperButtonState.ReadyToScope:
					OnEnterScopeModeWithCrosshair();
					break;
				case SniperButtonState.Scoping:
					OnExitScopeModeWithCrosshair();
					break;
				}
				OnCooldownButtonDone();
			});
			scopeCooldownButton = _button;
		}, RoomController.ScreenContainer);
		HNSButtonGenerator.GenerateButton<UICooldownButton>("UI/InGame/ButtonGeneric", delegate(UICooldownButton _button)
		{
			_button.SetBackgroundColorEnable(new Color[2]
			{
				new Color(0.96f, 0.45f, 0f),
				new Color(0.96f, 0.46f, 0.24f)
			});
			_button.SetBackgroundColorDisable(new Color[2]
			{
				new Color(0.72f, 0.34f, 0f),
				new Color(0.77f, 0.36f, 0.18f)
			});
			_button.SetIconColorsEnable(new Color[2]
			{
				new Color(1f, 1f, 1f),
				new Color(1f, 1f, 1f)
			});
			_button.SetIconColorsDisable(new Color[2]
			{
				new Color(1f, 1f, 1f, 0.5f),
				new Color(1f, 1f, 1f, 0.5f)
			});
			_button.SetIcon(EAbilityContext.HoarderHuntSniper);
			_button.SetParticleColor(new Color(1f, 0.55f, 0.1f, 0.18f));
			_button.SetParticleEmissionMaxRate(150f);
			_button.SetParticleSize(0.6f);
			_button.SetCallbackDone(OnKillClick);
			killButton = _button;
		}, RoomController.ScreenContainer);
		// Both bindings use the RectTransforms of the buttons stored by the callbacks above: scope
		// is held on special1 and kill is tapped on special2.
		ConfigureSkill(ERoleSkillType.scope, EShortcutType.special1, UIShortcutsControllerGame.EInteractionType.Hold, scopeCooldownButton.RectTransform);
		ConfigureSkill(ERoleSkillType.primaryAction, EShortcutType.special2, UIShortcutsControllerGame.EInteractionType.Tap, killButton.RectTransform);
	}

	/// <summary>
	/// Both buttons are unlocked without a visual refresh, and their icons and zero cooldowns are
	/// restored before the transition flag is cleared.
	/// </summary>
	private void SetButtonsReady()
	{
		buttonState = SniperButtonState.ReadyToScope;
		scopeCooldownButton.SetLocked(_lock: false, _updateVisual: false);
		killButton.SetLocked(_lock: false, _updateVisual: false);
		scopeCooldownButton.SetIcon(EAbilityContext.ScopeOn);
		killButton.SetIcon(EAbilityContext.HoarderHuntSniper);
		scopeCooldownButton.SetSecondsToCooldown(0f);
		killButton.SetSecondsToCooldown(0f);
		isButtonStateInTransition = false;
	}

	private void CleanButtons()
	{
		if (scopeCooldownButton != null)
		{
			scopeCooldownButton.StopAllCooldowns();
			UnityEngine.Object.Destroy(scopeCooldownButton.gameObject);
		}
		if (killButton != null)
		{
			killButton.StopAllCooldowns();
			UnityEngine.Object.Destroy(killButton.gameObject);
		}
	}

	/// <summary>
	/// Returns true while the crosshair coroutine handle is set, not merely after AssignCrosshair;
	/// the id is returned in both cases.
	/// </summary>
	public bool HasAssignedCrosshair(out byte _crosshairId)
	{
		_crosshairId = crosshairId;
		return this.crosshairCoroutine != null;
	}

	/// <summary>
	/// Nulling the handle matters, because C_SendCrosshairPosition and HasAssignedCrosshair test
	/// crosshairCoroutine for null.
	/// </summary>
	private void StopRoleCoroutine(ref Coroutine _coroutine)
	{
		if (_coroutine != null)
		{
			StopCoroutine(_coroutine);
			_coroutine = null;
		}
	}
}
