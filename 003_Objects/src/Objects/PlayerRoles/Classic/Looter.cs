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
			base.Start();

			// The drag button and the looter's own kill exist only on the owner's client.
			if (!photonView.IsMine) return;

			killButton.OnClickOverride = OnKillClickNew;
			SetKillCooldown(CST_KILL_STARTING_COOLDOWN);
			dragButton = UICooldownButtonHandler.CreateUICooldownButton(this, CST_DRAG_STARTING_COOLDOWN, ESprite.Custom, OnDragClick, 1, 0, "Drag");
			dragButton.OnTimerReady(true);
		}

		public override void OnEndGame()
		{
			base.OnEndGame();
			ResetDrag();
		}

		/// <summary>
		/// Cooldown is an int count; setButton defaults to true, so callers pass false to change
		/// the value without touching the button.
		/// </summary>
		public void SetKillCooldown(int cooldown, bool setButton = true)
		{
			killCooldown = cooldown;
			if (setButton && killButton != null) killButton.SetCooldown(cooldown);
		}

		private void SetDragCooldown(int cooldown)
		{
			if (dragButton != null) dragButton.SetCooldown(cooldown);
		}

		/// <summary>The kill button shows (or hides); shown, it can be used only while no body is dragged.</summary>
		public void ReactivateKillButtonNew(bool enable)
		{
			if (killButton == null) return;
			killButton.gameObject.SetActive(enable);
			if (enable) killButton.SetInteractable(!isDragging);
		}

		public override void Update()
		{
			base.Update();
			if (!isDragging) return;

			// The dragged body follows the looter; a body gone meanwhile ends the drag.
			if (currentlyDragging == null || Owner == null) ResetDrag();
			else currentlyDragging.transform.position = Owner.transform.position;
		}

		/// <summary>
		/// Filter used when choosing which BodyHandler can be dragged: a body no one drags, not eaten.
		/// </summary>
		private static bool BodyPredicate(BodyHandler body)
		{
			return body != null && !body.isBeingDragged && !body.IsConsumed();
		}

		/// <summary>
		/// Clears the drag state held in isDragging and currentlyDragging.
		/// </summary>
		private void ResetDrag()
		{
			if (currentlyDragging != null && currentlyDragging.isBeingDragged)
				currentlyDragging.StopDraggingBody(currentlyDragging.transform.position, Owner != null ? Owner.RoomName : null, false);
			bool wasDragging = isDragging;
			isDragging = false;
			currentlyDragging = null;
			if (wasDragging && photonView.IsMine) global::Managers.PlayerManager.Instance.Broadcast(nameof(isDragging), PlayerId, bool.FalseString);
		}

		/// <summary>The drag button picks up the nearest body in reach, or drops the one dragged (then cools down).</summary>
		private void OnDragClick()
		{
			if (isDragging)
			{
				ResetDrag();
				dragButton.StartCooldown();
				ReactivateKillButtonNew(true);
				return;
			}

			if (Owner == null || !Owner.IsAlive || !PlayerHandler.GetNearestBody(CharacterModel.BodyReach, out BodyHandler body, BodyPredicate)) return;
			body.StartDraggingBody(Owner);
			currentlyDragging = body;
			isDragging = true;
			global::Managers.PlayerManager.Instance.Broadcast(nameof(isDragging), PlayerId, bool.TrueString);
			ReactivateKillButtonNew(true);
		}

		/// <summary>The looter's kill: none while it drags a body; a kill cools down for the looter's kill cooldown.</summary>
		protected void OnKillClickNew()
		{
			if (isDragging) return;
			OnKillClick();
		}

		public override void OnStartRound()
		{
			base.OnStartRound();
			ResetDrag();
			if (!photonView.IsMine) return;
			SetKillCooldown(killCooldown);
			ReactivateKillButtonNew(true);
			if (dragButton) dragButton.StartCooldown();
		}

		public override void OnDeath(EDeathReason reason)
		{
			base.OnDeath(reason);
			ResetDrag();
			if (dragButton) dragButton.gameObject.SetActive(false);
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
			if (dragButton) dragButton.Dispose();
			dragButton = null;
		}

		/// <summary>
		/// Receives replicated state as strings; params allows zero entries, so an empty array must
		/// be handled.
		/// </summary>
		public override void OnReplication(params string[] replicationData)
		{
			base.OnReplication(replicationData);
			// Another client's looter starts or stops dragging: (isDragging, its player id, true/false).
			if (replicationData.Length < 3 || replicationData[0] != nameof(isDragging) || replicationData[1] != PlayerId || photonView.IsMine) return;
			isDragging = bool.TryParse(replicationData[2], out bool dragging) && dragging;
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
