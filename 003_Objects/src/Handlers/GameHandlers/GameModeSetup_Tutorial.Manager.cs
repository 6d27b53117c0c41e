using Handlers.GameHandlers.PlayerHandlers;
using Managers.GameManagers;

namespace Handlers.GameHandlers;

public partial class GameModeSetup_Tutorial
{
	/// <summary>The tutorial manager the setup is made for.</summary>
	public TutorialManager Owner { get; }

	public GameModeSetup_Tutorial()
	{
	}

	public GameModeSetup_Tutorial(TutorialManager owner)
	{
		Owner = owner;
	}

	/// <summary>Sets the tutorial up: the local player starts at its tutorial's starting place (the duck's, else the goose's).</summary>
	public void ModesSetup()
	{
		PlayableEntity player = PlayableEntity.Instance;
		if (player == null)
			return;
		player.transform.position = TutorialManager.TutorialType == ETutorialType.Duck ? duckStartingPos : gooseStartingPos;
	}
}
