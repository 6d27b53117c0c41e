/// <summary>How the players are grouped in the match being played, which the voice buttons follow.</summary>
public class GamemodeManager : Singleton<GamemodeManager>
{
    public enum EGamemode
    {
        /// <summary>Everyone plays for themselves.</summary>
        Solo,
        /// <summary>The players play in teams.</summary>
        Team
    }

    /// <summary>The grouping of the match, set when the match starts.</summary>
    public EGamemode CurrentGameMode;

    /// <summary>Same as Instance, as the callers write it.</summary>
    public new static GamemodeManager instance => Instance;
}
