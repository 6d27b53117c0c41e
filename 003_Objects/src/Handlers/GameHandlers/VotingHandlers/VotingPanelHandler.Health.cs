namespace Handlers.GameHandlers.VotingHandlers
{
	public partial class VotingPanelHandler
	{
		/// <summary>The local player's standing in the meeting.</summary>
		public readonly MeetingHealthManager healthManager = new MeetingHealthManager();
	}
}
