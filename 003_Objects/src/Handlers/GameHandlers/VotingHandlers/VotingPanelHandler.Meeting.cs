using System.Linq;
using Managers.GameManagers;
using UnityEngine;

namespace Handlers.GameHandlers.VotingHandlers
{
	/// <summary>
	/// The meeting's panel: it opens when a meeting starts (knowing who called it and the body reported), with a card
	/// for each living player (the last meeting's go) in its votes' container, which votes for that player when clicked,
	/// and its skip card, all set up for the new vote; it shuts when the meeting ends.
	/// </summary>
	public partial class VotingPanelHandler
	{
		private void Awake() => Instance = this;

		private void Start()
		{
			GameManager.Instance.OnMeetingStart += OpenPanel;
			GameManager.Instance.OnMeetingStop += ClosePanel;
		}

		public bool IsVotingPanelOpen => isVotingPanelOpen;

		public void OpenPanel()
		{
			currentReporter = GameManager.Instance.MeetingReporterId;
			reportedBodyId = GameManager.Instance.MeetingBodyId;
			isVotingPanelOpen = true;
			meetingCanvas.gameObject.SetActive(true);
			foreach (VotePrefabHandler old in votesObjects.Values)
				if (old != null) Destroy(old.gameObject);
			votesObjects.Clear();
			if (votePrefab != null)
				foreach (var player in GameManager.Instance.playerEntities.Where(player => player.IsAlive))
				{
					VotePrefabHandler card = Instantiate(votePrefab, votesContainer).GetComponent<VotePrefabHandler>();
					card.SetPlayerId(player.UserID);
					card.GetVoteButton().onClick.AddListener(card.Vote);
					votesObjects[player.UserID] = card;
					card.ResetDisplay();
				}
			skipVote.ResetDisplay();
			onOpenPanel?.Invoke();
		}

		public void ClosePanel()
		{
			isVotingPanelOpen = false;
			meetingCanvas.gameObject.SetActive(false);
		}
	}
}
