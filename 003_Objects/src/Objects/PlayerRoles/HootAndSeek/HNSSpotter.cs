/*
 * Runs the spotter hunter's single detect button, whose done callback runs OnDetect. OnDetect
 * starts an 8 second cooldown, plays effects and runs a map visibility query around the head that
 * counts downed objects and picks a wave animation from the count. The button opens with a 12
 * second cooldown and is reset on round start and respawn. On reset, death or destroy its lock is
 * refreshed and the investigate shortcut is rebound, and destroy also removes the button.
 * OnInvestigateResponse adds a map object for a dead player when a response reports success.
 */
using Managers.GameManagers;
using Handlers.GameHandlers.PlayerHandlers;
using System;
using I2.Loc;
using Managers;
using Managers.PlayerManagers;
using UnityEngine;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.HootAndSeek;

[Preserve]
[RegisterRole(RoleType.HNSSpotter)]
public class HNSSpotter : HNSHunter
{
	private const float CST_START_DELAY_SKILL_ABILITY_INITIATE = 12f;

	private const float CST_DELAY_SKILL_ABILITY_SPOTTER = 8f;

	private UICooldownButton detectButton;

	public override string Name => GameManager.Locale.Get("roleSpotter");

	public override string SpotlightText => GameManager.Locale.Get("roleSpotterSpotlight");

	public override void Start()
	{
		GenerateButtons();
		detectButton.SetSecondsToCooldown(12f);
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
	}

	/// <summary>
	/// Refreshes the detect lock, then rebinds investigate on special2 with the default
	/// interaction.
	/// </summary>
	private void CleanRole()
	{
		UpdateAbilityButtonCooldowns();
		ConfigureSkill(ERoleSkillType.investigate, EShortcutType.special2);
	}

	/// <summary>
	/// Acts only when the button is locked and scriptFloor is set. If scriptFloor.De() returns
	/// Dead, the button stays locked; if it returns Alive, the button is unlocked and its active
	/// state ensured; any other status leaves it as it is.
	/// </summary>
	private void UpdateAbilityButtonCooldowns()
	{
		if (detectButton.IsLocked && scriptFloor != null)
		{
			if (scriptFloor.De() == RoleStatus.Dead)
			{
				detectButton.SetLocked(_lock: true);
			}
			else if (scriptFloor.De() == RoleStatus.Alive)
			{
				detectButton.SetLocked(_lock: false);
				detectButton.EnsureActiveState();
			}
		}
	}

	/// <summary>
	/// Any response other than Success is ignored.
	/// </summary>
	public void OnInvestigateResponse(HNSSpotterAbilityResponse _abilityResponseType, byte _targetType, string _targetId)
	{
		if (_abilityResponseType == HNSSpotterAbilityResponse.Success)
		{
			roleObject.MapController.CreateMapObjectFromDeadPlayer(_targetType, _targetId);
		}
	}

	/// <summary>
	/// Does nothing before the role has started. The 8 second cooldown calls OnDetectReady when it
	/// ends.
	/// </summary>
	private void OnDetect()
	{
		if (!hasStarted)
		{
			return;
		}
		detectButton.SetSecondsToCooldown(8f, OnDetectReady);
		base.RoomController.LocalPlayerController.LocalPlayerUI.InstanceUI.uiShortcutsControllerGame.OnMapSpotterAbility();
		AudioManager.PlayRoleSFX(ESoundSFX.RoleSkillSpotterExecuteSkill);
		bool isRoomInPowerOffRooms = MapRooms.IsRoomInPowerOffRooms(GameManager.CPlayer.playerRoomType);
		MapController mapController = roleObject.MapController;
		mapController.CreateMapEffectFX("SpotterRadarFX", roleObject);
		int count = 0;
		PlayerAvatar.BaseParts baseParts = base.PlayerAvatar.GetBaseParts();
		float range = 4f;
		// Power-off rooms query the MinifigHost tag, and all other rooms query MinifigClient.
		string tag = isRoomInPowerOffRooms ? "MinifigHost" : "MinifigClient";
		// The filter counts each downed object it accepts within range 4 of the head. The
		// completion callback maps the count to a trigger: 1 gives WaveOne, 2 or 3 give WaveTwo, 4
		// gives WaveEnd, and 0 or 5 or more give none.
		mapController.SetVisibilityOnRangeWithTag((baseParts != null) ? baseParts.head.position : default(UnityEngine.Vector3), tag, roleObject, delegate(MapObject _mapObject)
		{
			if (_mapObject.IsDowned)
			{
				count++;
				return true;
			}
			return false;
		}, range, delegate
		{
			switch (count)
			{
			case 1:
				base.PlayerAvatar.Playah().SetAnimTrigger("WaveOne");
				break;
			case 2:
			case 3:
				base.PlayerAvatar.Playah().SetAnimTrigger("WaveTwo");
				break;
			case 4:
				base.PlayerAvatar.Playah().SetAnimTrigger("WaveEnd");
				break;
			}
		});
		// count holds only the filter calls made before SetVisibilityOnRangeWithTag returns,
		// because the closure updates this same local.
		if (count > 0)
		{
			AudioManager.PlayRoleSFX(ESoundSFX.RoleSkillSpotterCast);
		}
		else
		{
			AudioManager.PlayRoleSFX(ESoundSFX.RoleSkillSpotterNoCast);
		}
	}

	/// <summary>
	/// Restores the Detect icon and plays the ready cue when the cooldown ends, but only once the
	/// role has started.
	/// </summary>
	private void OnDetectReady()
	{
		if (hasStarted)
		{
			detectButton.SetIcon(EAbilityContext.Detect);
			AudioManager.PlayRoleSFX(ESoundSFX.IndicatorReady);
		}
	}

	private void GenerateButtons()
	{
		HNSButtonGenerator.GenerateButton<UICooldownButton>("UI/InGame/ButtonGeneric", delegate(UICooldownButton _button)
		{
			_button.SetBackgroundColorEnable(new Color[2]
			{
				new Color(0f, 0.58f, 0.72f),
				new Color(0f, 0.66f, 0.78f)
			});
			_button.SetBackgroundColorDisable(new Color[2]
			{
				new Color(0f, 0.4f, 0.49f),
				new Color(0f, 0.45f, 0.57f)
			});
			_button.SetIconColorsEnable(new Color[2]
			{
				UnityEngine.Color.white,
				UnityEngine.Color.white
			});
			_button.SetIconColorsDisable(new Color[2]
			{
				new Color(1f, 1f, 1f, 0.5f),
				new Color(1f, 1f, 1f, 0.5f)
			});
			_button.SetIcon(EAbilityContext.Detect);
			_button.SetParticleColor(new Color(0.1f, 0.52f, 0.7f, 0.15f));
			_button.SetParticleEmissionMaxRate(50f);
			_button.SetParticleSize(0.35f);
			_button.SetCallbackDone(OnDetect);
			detectButton = _button;
		}, RoomController.ScreenContainer);
		// Binds investigate to a held special2, using the button stored by the callback above.
		ConfigureSkill(ERoleSkillType.investigate, EShortcutType.special2, UIShortcutsControllerGame.EInteractionType.Hold, detectButton.RectTransform);
	}

	private void CleanButtons()
	{
		if (detectButton != null)
		{
			detectButton.StopAllCooldowns();
			UnityEngine.Object.Destroy(detectButton.gameObject);
		}
	}
}
