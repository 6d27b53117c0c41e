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

		public void Dispose()
		{
		}

		public override void Start()
		{
		}

		public override void OnStartRound()
		{
		}

		public override void Update()
		{
		}

		public override void OnMeetingStart(string reporter)
		{
		}

		public override void OnSabotage(string sabotageId, Vector3 sabotagePosition)
		{
		}

		public override void OnSabotageStop(string sabotageId)
		{
		}

		public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
		{
		}

		private void SetHuntActive()
		{
		}

		private void SetHuntInactive()
		{
		}

		public void DreamButtonPressed()
		{
		}

		public void OnDreamAbility()
		{
		}

		public void OnEndDreamAbility(bool enableMeetingButton)
		{
		}

		private void VotingPanelOpened()
		{
		}

		/// <summary>
		/// Reports the dream state; currently always false.
		/// </summary>
		public bool IsInDream()
		{
			return false;
		}

		private void OnTeleportPressed()
		{
		}

		/// <summary>
		/// Duration and speed are passed in; the role's own call would use TELEPORT_DURATION 2 and
		/// TELEPORT_SPEED 20, covering about 40 units if speed is units per second.
		/// </summary>
		public void OnTeleport(float duration, float speed)
		{
		}

		/// <summary>
		/// forceReset defaults to false; passing true asks for teleport state to be cleared
		/// unconditionally.
		/// </summary>
		private void OnTeleportFinished(bool forceReset = false)
		{
		}

		public bool InSpeedBoost()
		{
			return false;
		}

		public float GetSpeedBoost()
		{
			return 0f;
		}

		/// <summary>
		/// Takes a position and returns the adjusted one; currently returns the zero vector.
		/// </summary>
		public Vector2 ApplyMovement(Vector2 pos)
		{
			return default(Vector2);
		}

		/// <summary>
		/// Pairs with positionSet, which marks whether positionWhenPressed holds a recorded point.
		/// </summary>
		public bool IsPositionSet()
		{
			return false;
		}

		private void HandleCallback()
		{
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
