/// <summary>
/// The match's commands as the room set them: the ones the match is played with, and the ones a
/// custom match is made with.
/// </summary>
public class Datacase
{
    public static Datacase Instance { get; } = new Datacase();

    public static Datacase instance => Instance;

    /// <summary>The commands the match is played with.</summary>
    public MatchCommands commands = new MatchCommands();

    /// <summary>The commands a custom match is made with.</summary>
    public MatchCommands customMatchCommands = new MatchCommands();

    /// <summary>A match's commands: the mode it is played in.</summary>
    public class MatchCommands
    {
        public EGameMode gameMode = EGameMode.Classic;
    }
}
