/// <summary>Picks the players on the room's panels: whether picking colours the players.</summary>
public class PlayerSelector2 : Singleton<PlayerSelector2>
{
    public bool ColouringAllowed { get; private set; } = true;

    public void SetColouringAllowance(bool allowed) => ColouringAllowed = allowed;
}
