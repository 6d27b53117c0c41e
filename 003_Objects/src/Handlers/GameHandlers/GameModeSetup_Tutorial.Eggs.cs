namespace Handlers.GameHandlers;

public partial class GameModeSetup_Tutorial
{
	/// <summary>Whether the tutorial's eggs are put in random places.</summary>
	public bool RandomiseEggs;
}
