using Managers.GameManagers;
using Objects;

namespace Handlers.GameHandlers.VotingHandlers
{
	/// <summary>The local player's standing in the meeting: its participant info.</summary>
	public class MeetingHealthManager
	{
		public PlayableEntityInfo playableEntityInfo => GameManager.GetMyParticipantInfo();
	}
}
