/// <summary>The game's flags: where the core was found (-1 while it was not), and whether Corena must be set up.</summary>
public class FlagsManager
{
	public static FlagsManager Instance { get; } = new FlagsManager();

	public int corePosFlag = -1;

	public bool initCorena;
}
