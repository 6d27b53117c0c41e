/*
 * Makes a goose role that cannot stay long in a vent: while its owner is in one, Update lowers a
 * countdown by each frame's time and, at zero, walks the owner out of the current vent. Start,
 * every round start and every vent click refill the countdown, and destruction zooms the local
 * camera back.
 */
using Handlers;
using Handlers.GameHandlers;
using Managers.PlayerManagers;
using UnityEngine;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.Classic
{
	[Preserve]
	[RegisterRole(RoleType.Mechanic)]
	public class Mechanic : Goose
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

		public override string OverrideNameText
		{
			get
			{
				return null;
			}
		}

		public override string OverrideSpotlightText
		{
			get
			{
				return null;
			}
		}

		protected override bool CanVent
		{
			get
			{
				return false;
			}
		}

		protected override int VentCooldown
		{
			get
			{
				return 0;
			}
		}

		protected override Transform VentAnchor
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

		public override void Start()
		{
			base.Start();
			ResetForceVentOutTimer();
		}

		/// <summary>A mechanic in a vent is forced out once its countdown runs out.</summary>
		public override void Update()
		{
			base.Update();
			if (!InVent || Owner == null) return;

			// The count runs in seconds of frame time, so 300 lasts five minutes in the vent
			// whatever the frame rate.
			forceVentOutTimer -= Time.deltaTime;
			if (forceVentOutTimer > 0f) return;

			// Refilled before the exit so the next stay gets the full count instead of being
			// ejected at once.
			ResetForceVentOutTimer();
			if (Owner.CurrentVent != null)
			{
				Owner.ExitVentUI();
				Owner.ExitVent(Owner.CurrentVent);
			}
			// Cleared even when no vent is recorded, so the owner is not left marked as venting.
			Owner.InVent = false;
		}

		public override void OnStartRound()
		{
			base.OnStartRound();
			ResetForceVentOutTimer();
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
			// The camera goes back to its stock view.
			if (Owner != null && Owner.IsLocal && global::Managers.IngameCameraManager.Instance != null)
				global::Managers.IngameCameraManager.Instance.SmoothZoomCamera(stockViewDist);
		}

		/// <summary>The vent button: each use of a vent starts the countdown afresh.</summary>
		public override void OnVentClick()
		{
			base.OnVentClick();
			ResetForceVentOutTimer();
		}

		private void ResetForceVentOutTimer()
		{
			forceVentOutTimer = forceVentOutTime;
		}

		private float stockViewDist = 14f;
		private float forceVentOutTimer = 300f;
		private int forceVentOutTime = 300;
	}
}
