using Assets.Scripts.Objects;

/// <summary>The machine told the outcome of a play when its purchase panel closes.</summary>
public partial class ClawMachine_IO
{
    /// <summary>A prize was won: its egg plays, then the win is processed.</summary>
    public void PrizeWon(GachaPrize prize) => PlayEggAnimation(prize, ProcessWin);

    /// <summary>Nothing was won: the machine's loop stops and the claw goes back.</summary>
    public void NoPrizeWon()
    {
        ProcessWin();
        ResetClawPos();
    }
}
