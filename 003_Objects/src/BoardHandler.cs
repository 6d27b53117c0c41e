/// <summary>The game board's modes of play.</summary>
public static class BoardHandler
{
    public enum GameMode
    {
        Online,
        Local
    }
}
