using Handlers;
using Handlers.GameHandlers;
using Managers.PlayerManagers;
using Networking;
using TMPro;
using UnityEngine;
using UnityEngine.Scripting;
using Handlers.GameHandlers.PlayerHandlers;

namespace Objects.PlayerRoles.Classic
{
	/// <summary>
	/// Registered as RoleType.Looter and preserved against stripping; a Duck-side role with kill
	/// and drag cooldown buttons.
	/// </summary>
	[Preserve]
	[RegisterRole(RoleType.Looter)]
	public class Looter : Duck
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

		public override bool HasSpotlightOverride
		{
			get
			{
				return false;
			}
		}

		public override void Start()
		{
		}

		public override void OnEndGame()
		{
		}

		/// <summary>
		/// Cooldown is an int count; setButton defaults to true, so callers pass false to change
		/// the value without touching the button.
		/// </summary>
		public void SetKillCooldown(int cooldown, bool setButton = true)
		{
		}

		private void SetDragCooldown(int cooldown)
		{
		}

		public void ReactivateKillButtonNew(bool enable)
		{
		}

		public override void Update()
		{
		}

		/// <summary>
		/// Filter used when choosing which BodyHandler can be dragged; as written it accepts no
		/// body.
		/// </summary>
		private static bool BodyPredicate(BodyHandler body)
		{
			return false;
		}

		/// <summary>
		/// Clears the drag state held in isDragging and currentlyDragging.
		/// </summary>
		private void ResetDrag()
		{
		}

		private void OnDragClick()
		{
		}

		protected void OnKillClickNew()
		{
		}

		public override void OnStartRound()
		{
		}

		public override void OnDeath(EDeathReason reason)
		{
		}

		public override void OnDestroy()
		{
		}

		/// <summary>
		/// Receives replicated state as strings; params allows zero entries, so an empty array must
		/// be handled.
		/// </summary>
		public override void OnReplication(params string[] replicationData)
		{
		}
		
		private UICooldownButton dragButton;
		/// <summary>
		/// Public so other code can read whether this looter is dragging a body.
		/// </summary>
		public bool isDragging;
		private BodyHandler currentlyDragging;
		
		private int killCooldown;
		/// <summary>
		/// Starting kill cooldown of 30; drag starts at 3, so dragging is available far sooner than
		/// a kill.
		/// </summary>
		private const int CST_KILL_STARTING_COOLDOWN = 30;
		private const int CST_DRAG_STARTING_COOLDOWN = 3;
	}
}
