/// <summary>Pay to play: how a claw machine is played.</summary>
public static class PtoA
{
    public enum PlayState
    {
        FREE,
        BONUS
    }
}
