using Handlers.GameHandlers.PlayerHandlers;
using Managers.GameManagers;
using UnityEngine;

namespace Handlers.GameHandlers.SpecialBehaviour
{
	/// <summary>
	/// The emergency panel's state: whether a call is allowed, whether the panel is open, and the
	/// player whose press calls the meeting.
	/// </summary>
	public partial class EmergencyPanelHandler
	{
		private static readonly int _openId = Animator.StringToHash("Open");

		/// <summary>Whether the local player may call an emergency; the map's phone handler sets it.</summary>
		public bool executeCondition;

		/// <summary>The cooldown, in seconds, the emergency button starts each round with.</summary>
		public float emergencyTime;

		private bool _open;

		private bool _prev;

		private PlayableEntity caller;

		/// <summary>A press of the emergency button: the player calls the emergency.</summary>
		public void CmdButtonPressed(PlayableEntity player)
		{
			caller = player;
			CallEmergency();
		}

		/// <summary>The emergency meeting the caller called starts.</summary>
		private void ChangeToMeeting()
		{
			if (caller != null && NetGameManager.Instance != null)
				NetGameManager.Instance.CallEmergencyMeeting(caller.UserID, false);
		}
	}
}
