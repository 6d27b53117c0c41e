using System;
using Handlers.GameHandlers;
using Managers.PlayerManagers;
using UnityEngine;
using UnityEngine.Scripting;
using Utilities;
using Handlers.GameHandlers.PlayerHandlers;

namespace Objects.PlayerRoles.Classic
{
	/// <summary>
	/// Preserved Goose role; implements IDisposable so dream and teleport state can be released.
	/// </summary>
	[Preserve]
	[RegisterRole(RoleType.LucidDreamer)]
	public class LucidDreamer : Goose, IDisposable
	{
		public override string Name
		{
			get
			{
				return null;
			}
		}

		public override string SpotlightText
		{
			get
			{
				return null;
			}
		}

		public override int Difficulty
		{
			get
			{
				return 0;
			}
		}

		/// <summary>Takes the dreamer's buttons away.</summary>
		public void Dispose()
		{
			if (teleport) teleport.Dispose();
			teleport = null;
			if (returnToMeeting) Destroy(returnToMeeting.gameObject);
			returnToMeeting = null;
		}

		public override void Start()
		{
			base.Start();

			// The buttons exist only on the owner's client: the dream (and teleport back) button, and the one
			// that ends the dream.
			if (!photonView.IsMine) return;

			teleport = UICooldownButtonHandler.CreateUICooldownButton(this, TELEPORT_BUTTON_COOLDOWN, ESprite.Custom, HandleCallback, 1, 0, "Dream");
			teleport.OnTimerReady(true);
			returnToMeeting = UIButtonHandler.CreateUIButton(UIHandler.Instance.BottomCenterLayout, ESprite.Custom, "wake_up", () => OnEndDreamAbility(true));
			returnToMeeting.gameObject.SetActive(false);
		}

		public override void OnStartRound()
		{
			base.OnStartRound();
			// Each round starts awake, out of any hunt, with the button cooling down.
			OnTeleportFinished(true);
			OnEndDreamAbility(true);
			inHunt = false;
			if (teleport) teleport.StartCooldown();
		}

		public override void Update()
		{
			base.Update();
			if (!inSpeedBoost || Owner == null) return;

			// The teleport carries the player toward the dream's point until it is there or the boost runs out.
			Owner.transform.position = ApplyMovement(Owner.transform.position);
			speedBoostTimer += Time.deltaTime;
			if (speedBoostTimer >= speedBoostDuration || (Vector2)Owner.transform.position == positionToTravel)
				OnTeleportFinished();
		}

		public override void OnMeetingStart(string reporter)
		{
			base.OnMeetingStart(reporter);
			VotingPanelOpened();
		}

		public override void OnSabotage(string sabotageId, Vector3 sabotagePosition)
		{
			base.OnSabotage(sabotageId, sabotagePosition);
			SetHuntActive();
		}

		public override void OnSabotageStop(string sabotageId)
		{
			base.OnSabotageStop(sabotageId);
			SetHuntInactive();
		}

		public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
		{
			base.OnDeath(deathReason);
			OnTeleportFinished(true);
			OnEndDreamAbility(false);
			Dispose();
		}

		/// <summary>A hunt (a sabotage) wakes the dreamer, and no dream starts while it lasts.</summary>
		private void SetHuntActive()
		{
			inHunt = true;
			if (inDream) OnEndDreamAbility(false);
			if (teleport) teleport.SetInteractable(false);
		}

		private void SetHuntInactive()
		{
			inHunt = false;
			if (teleport) teleport.SetInteractable(true);
		}

		/// <summary>The dream starts where the player stands (not during a hunt, nor once dead).</summary>
		public void DreamButtonPressed()
		{
			if (inHunt || inDream || Owner == null || !Owner.IsAlive) return;
			OnDreamAbility();
		}

		/// <summary>The dreamer marks where it stands: the teleport brings it back there.</summary>
		public void OnDreamAbility()
		{
			inDream = true;
			positionWhenPressed = Owner.transform.position;
			positionSet = true;
			if (returnToMeeting) returnToMeeting.gameObject.SetActive(true);
		}

		/// <summary>The dream ends: its point is forgotten; enableMeetingButton puts the dream's button back to use.</summary>
		public void OnEndDreamAbility(bool enableMeetingButton)
		{
			inDream = false;
			positionSet = false;
			if (returnToMeeting) returnToMeeting.gameObject.SetActive(false);
			if (teleport) teleport.SetInteractable(enableMeetingButton && !inHunt);
		}

		/// <summary>The meeting's vote opens: a teleport under way stops and the dreamer wakes.</summary>
		private void VotingPanelOpened()
		{
			OnTeleportFinished(true);
			OnEndDreamAbility(true);
		}

		/// <summary>
		/// Reports the dream state.
		/// </summary>
		public bool IsInDream()
		{
			return inDream;
		}

		/// <summary>The dreamer teleports back to the dream's point (only while one is set).</summary>
		private void OnTeleportPressed()
		{
			if (!IsPositionSet() || inSpeedBoost) return;
			OnTeleport(TELEPORT_DURATION, TELEPORT_SPEED);
		}

		/// <summary>
		/// Duration and speed are passed in; the role's own call would use TELEPORT_DURATION 2 and
		/// TELEPORT_SPEED 20, covering about 40 units if speed is units per second.
		/// </summary>
		public void OnTeleport(float duration, float speed)
		{
			positionToTravel = positionWhenPressed;
			speedBoostDuration = duration;
			speedBoost = speed;
			speedBoostTimer = 0f;
			inSpeedBoost = true;
		}

		/// <summary>
		/// forceReset defaults to false; passing true asks for teleport state to be cleared
		/// unconditionally.
		/// </summary>
		private void OnTeleportFinished(bool forceReset = false)
		{
			if (!inSpeedBoost && !forceReset) return;
			bool wasTeleporting = inSpeedBoost;
			inSpeedBoost = false;
			speedBoostTimer = 0f;
			if (forceReset || !wasTeleporting) return;

			// The teleport is over: the dream ends and the button cools down.
			OnEndDreamAbility(true);
			if (teleport) teleport.StartCooldown();
		}

		public bool InSpeedBoost()
		{
			return inSpeedBoost;
		}

		public float GetSpeedBoost()
		{
			return inSpeedBoost ? speedBoost : 0f;
		}

		/// <summary>
		/// Takes a position and returns the adjusted one: while teleporting, a step toward the dream's point.
		/// </summary>
		public Vector2 ApplyMovement(Vector2 pos)
		{
			return inSpeedBoost ? Vector2.MoveTowards(pos, positionToTravel, speedBoost * Time.deltaTime) : pos;
		}

		/// <summary>
		/// Pairs with positionSet, which marks whether positionWhenPressed holds a recorded point.
		/// </summary>
		public bool IsPositionSet()
		{
			return positionSet;
		}

		/// <summary>The dream button: the first press starts the dream, the next teleports back.</summary>
		private void HandleCallback()
		{
			if (IsPositionSet()) OnTeleportPressed();
			else DreamButtonPressed();
		}
		
		/// <summary>
		/// Teleport button cooldown of 10 seconds, five times the 2-second teleport duration.
		/// </summary>
		private const float TELEPORT_BUTTON_COOLDOWN = 10f;
		private const float TELEPORT_DURATION = 2f;
		private const float TELEPORT_SPEED = 20f;
		/// <summary>
		/// Public so effect code can match the 1-second teleport animation.
		/// </summary>
		public const float TELEPORT_EFFECT_ANIMATION = 1f;
		
		private bool inDream;
		private bool inHunt;
		private float speedBoostDuration;
		private float speedBoost;
		private float speedBoostTimer;
		private bool inSpeedBoost;
		private Vector2 positionWhenPressed;
		private bool positionSet;
		private Vector2 positionToTravel;
		private UIButton returnToMeeting;
		
		private UICooldownButton teleport;
	}
}
