using Managers.GameManagers;

namespace Handlers.GameHandlers;

public partial class GameModeSetup_ToT
{
	/// <summary>Where only the monsters may go on.</summary>
	public ECaveFarmLimitation MonstersOnly { get; private set; }

	public void SetMonstersOnly(ECaveFarmLimitation limitation) => MonstersOnly = limitation;
}
