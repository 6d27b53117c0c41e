/// <summary>
/// The debug console: lines printed go to the game's log.
/// </summary>
public static class console
{
	public static void print(string line) => UnityEngine.Debug.Log(line);
}
