using Managers.GameManagers;

namespace Handlers.GameHandlers.VotingHandlers
{
	/// <summary>
	/// The meeting's panel: it opens when a meeting starts (knowing who called it and the body reported), its skip
	/// card set up for the new vote, and shuts when the meeting ends.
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
