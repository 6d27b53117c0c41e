/*
 * Gives the role a cloned, purple right-hand button that performs one ritual destroying a body.
 * Collected artifacts build up ritualTimer, which must be above zero for a click to pass. Update
 * refreshes the button each frame for the local player only, and during the day it tracks the body
 * being interacted with. At night the ritual targets the last stolen body instead. A successful
 * ritual zeroes the timer and sets usingRitual, which nothing in this class clears, so later
 * clicks only play the deny sound.
 */
using System;
using GameAnalyticsSDK;
using Handlers;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.PlayerManagers;
using Objects.PlayerRoles.Classic;
using UnityEngine;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.Bloodhaven
{
	[Preserve]
	[RegisterRole(RoleType.BHCInitiate)]
	public class Initiate : Duck, ICorruptionRole
	{
		/// <summary>
		/// Cloned in Start from the camera's right-hand button under the same parent, and destroyed
		/// in OnDeath.
		/// </summary>
		private UICooldownButton ritualButton;

		/// <summary>
		/// Set after a successful ritual. While it is true, clicks are denied, Update leaves the
		/// button label and state alone, and artifacts no longer raise ritualTimer.
		/// </summary>
		private bool usingRitual;

		/// <summary>
		/// Must be above zero for a click to do anything. Collected artifacts raise it, and a ritual
		/// sets it to 0.
		/// </summary>
		private float ritualTimer;

		private bool isNight;

		/// <summary>
		/// The body being interacted with during the day, copied from the mover in Update and
		/// cleared at night.
		/// </summary>
		private BodyHandler currentBody;

		public override string Name
		{
			get
			{
				return "Initiate";
			}
		}

		public override string SpotlightText
		{
			get
			{
				return "Collect artifacts and use your sacrificial ritual";
			}
		}

		public override Color Color
		{
			get
			{
				return UnityUtils.RedColor;
			}
		}

		public override bool HasSpotlightOverride
		{
			get
			{
				return false;
			}
		}

		public override int Difficulty
		{
			get
			{
				return 3;
			}
		}

		public override void Start()
		{
			base.Start();
			UICooldownButton component = this.playableEntity.camera.rightHandButtonBaseRef.GetComponent<UICooldownButton>();
			Color color = new Color(0.5f, 0f, 0.5f);
			// Instantiated under the template's parent so it sits alongside the original
			// right-hand button.
			this.ritualButton = UnityEngine.Object.Instantiate<UICooldownButton>(component, this.playableEntity.camera.rightHandButtonBaseRef.transform.parent);
			this.ritualButton.ButtonRef.image.color = color;
			this.ritualButton.ButtonRef.onClick.AddListener(delegate
			{
				this.OnRitualClick();
			});
			// Only the local player's spotlight shows the night ritual setting.
			if (PlayerHandler.Instance.localPlayer == this.playableEntity)
			{
				UISpotlight.Instance.SetRoleSpecificSetting(CorruptionGameSettings.UseNightRitual.roleSettingIdentifier, this.Name, "Night Ritual");
			}
		}

		private void OnRitualClick()
		{
			// An active ritual or an empty ritualTimer plays the deny sound, while a button on
			// cooldown ignores the click silently.
			if (this.usingRitual)
			{
				CmdClientRPC.PlayDenySound();
				return;
			}
			if (this.ritualTimer <= 0f)
			{
				CmdClientRPC.PlayDenySound();
				return;
			}
			if (this.ritualButton.IsOnCooldown)
			{
				return;
			}
			this.OnRitual();
		}

		private void OnRitual()
		{
			if (this.usingRitual)
			{
				return;
			}
			// Reads the cycle state again at click time instead of using the value Update stored
			// in the last frame.
			this.SetCycleState(GameHandler.Instance.SettingsHandler.GetSettingAsEnum<CycleState>(LevelSetting.CYCLE_STATE_IDENTIFIER), false);
			// At night the last stolen body is used. A body that fails the checks only brings up the
			// failure message and the failed analytics event.
			if (this.isNight)
			{
				BodyHandler lastStolenBody = this.playableEntity.roleController.lastStolenBody;
				if (!this.CanPerformRitualOn(lastStolenBody))
				{
					Utils.SendCustomMessage("The ritual failed!", "Unfortunately, the body may have been altered, recently stolen, destroyed or from a non-fighting side", this.playableEntity.playerCanvas.gameIgnoreCanvasGroup, false, false, false, false);
					GameAnalytics.NewDesignEvent("RoleAbility:OnUse:BHC_InitiateFailed", 0f);
					return;
				}
				BodyHandler.DestroyBody(lastStolenBody);
				BodyHandler.PlayBodyDestroyedEffects(lastStolenBody);
				this.playableEntity.statsManager.IncrementStat(StatsManager.StoreValues.RitualSuccessful, 1);
				GameAnalytics.NewDesignEvent("RoleAbility:OnUse:BHC_InitiateSuccess", 0f);
			}
			else
			{
				// During the day a failed check returns silently, with no message or analytics
				// event, and the ritual stays available.
				BodyHandler body = this.currentBody;
				if (!this.CanPerformRitualOn(body))
				{
					return;
				}
				BodyHandler.DestroyBody(body);
				BodyHandler.PlayBodyDestroyedEffects(body);
				this.playableEntity.statsManager.IncrementStat(StatsManager.StoreValues.RitualSuccessful, 1);
				GameAnalytics.NewDesignEvent("RoleAbility:OnUse:BHC_InitiateSuccess", 0f);
			}
			// Zeroing ritualTimer and setting usingRitual keep OnRitualClick denying from now on
			// and stop OnArtifactCollected from refilling the timer.
			this.ritualButton.SetButtonState(false, false, false);
			this.ritualTimer = 0f;
			this.usedAbility = true;
			this.usingRitual = true;
		}

		public override void Update()
		{
			// Computed for every instance, but the button work below runs only for the local
			// player's role.
			this.isNight = GameHandler.Instance.SettingsHandler.GetSettingAsEnum<CycleState>(LevelSetting.CYCLE_STATE_IDENTIFIER) == CycleState.Night;
			if (PlayerHandler.Instance.localPlayer == this.playableEntity)
			{
				if (!this.usingRitual)
				{
					if (this.isNight)
					{
						this.currentBody = null;
						if (this.ritualTimer > 0f)
						{
							this.ritualButton.buttonText.text = "Ritual";
							this.ritualButton.SetButtonState(false, true, false);
						}
						else
						{
							this.ritualButton.buttonText.text = "No body!";
							this.ritualButton.SetButtonState(false, false, false);
						}
					}
					else
					{
						BodyHandler currentInteractingBody = this.characterModel.controller.mover.currentInteractingBody;
						// When the held body changes between frames, the button is refreshed with
						// its third flag set before the new body is stored.
						if (this.currentBody && this.currentBody != currentInteractingBody && this.characterModel.isHoldingBody)
						{
							this.ritualButton.SetButtonState(false, false, true);
						}
						this.currentBody = currentInteractingBody;
						// The label can read Ritual because a body is held even when ritualTimer
						// is 0, yet OnRitualClick still denies that click.
						if (this.ritualTimer > 0f || this.currentBody)
						{
							this.ritualButton.buttonText.text = "Ritual";
							this.ritualButton.SetButtonState(false, true, false);
						}
						else
						{
							this.ritualButton.buttonText.text = "No body!";
							this.ritualButton.SetButtonState(false, false, false);
						}
					}
				}
				// Runs even after the ritual, so the cooldown text keeps updating.
				this.ritualButton.cooldownText.text = ((float)this.CurrentCooldown).ToString();
				return;
			}
		}

		public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
		{
			base.OnDeath(deathReason);
			if (UISpotlight.Instance != null)
			{
				UISpotlight.Instance.RemoveRoleSpecificSetting(CorruptionGameSettings.UseNightRitual.roleSettingIdentifier);
			}
			// Destroy only takes effect at the end of the frame, so the button is first detached
			// and hidden to take it off its parent and the screen at once.
			if (this.ritualButton)
			{
				this.ritualButton.transform.SetParent(null);
				this.ritualButton.gameObject.SetActive(false);
				UnityEngine.Object.Destroy(this.ritualButton.gameObject);
			}
		}

		/// <summary>An artifact collected (before the ritual is spent) makes the ritual ready.</summary>
		public void OnArtifactCollected(int corruptionIncrease)
		{
			if (!this.usingRitual) this.ritualTimer += corruptionIncrease;
		}

		public void OnBecomeCorrupted()
		{
		}

		public void OnCorruptSomeone(PlayableEntity otherPlayer)
		{
		}

		private bool CanPerformRitualOn(BodyHandler body)
		{
			// A body qualifies only if all of these hold: it exists (Unity's null check also
			// rejects a destroyed body), the Initiate's stats can see its own ID, and the body is
			// not stolen. Its rigidbody object is active, and it is neither blocked nor inside a
			// container. No player ID is attached, its monster scale is exactly 1, and its team is
			// none of Neutral, Cultist, Coffin or Hazard.
			return !(body == null) && this.playableEntity.statsManager.CanSeeID(EPlayerID.BHC_Initiate) && !body.hasBeenStolen && body.RigidbodyRef.gameObject.activeInHierarchy && !body.IsBlockedOrInsideContainer() && body.attachedPlayerID == EPlayerID.None && body.attachedMonsterScale == 1f && body.attachedPlayerTeam != ETeam.Neutral && body.attachedPlayerTeam != ETeam.Cultist && body.attachedPlayerTeam != ETeam.Coffin && body.attachedPlayerTeam != ETeam.Hazard;
		}

		/// <summary>The ritual follows the day and night cycle given (playSound: the cycle's change is heard).</summary>
		private void SetCycleState(CycleState CycleState, bool playSound)
		{
			this.isNight = CycleState == global::CycleState.Night;
		}
	}
}
