/// <summary>A mode's rounds: whether one is on, which round it is, and the time it has left.</summary>
public class RoundManager
{
    public enum ERoundState
    {
        RoundOff,
        RoundOn
    }

    public ERoundState RoundState { get; private set; }

    /// <summary>The round being played (0 before the first).</summary>
    public int CurrentRoundNumber { get; private set; }

    /// <summary>Seconds left in the round.</summary>
    public float CurrentRoundTime { get; set; }

    /// <summary>Turning a round on starts the next round.</summary>
    public void SetRoundState(ERoundState state)
    {
        if (state == ERoundState.RoundOn && RoundState != ERoundState.RoundOn)
            CurrentRoundNumber++;
        RoundState = state;
    }
}
