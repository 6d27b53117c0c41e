/// <summary>The board's start tile: its internal game (the board's own play) pauses while the player acts elsewhere.</summary>
public static class StartTile
{
	public static bool IsInternalGamePaused { get; private set; }

	public static void PauseInternalGame() => IsInternalGamePaused = true;

	public static void ResumeInternalGame() => IsInternalGamePaused = false;
}
