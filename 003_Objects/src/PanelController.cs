/// <summary>The state of the task panels around the player: whether a seance is on.</summary>
public static partial class PanelController
{
    /// <summary>Set while the player sits in a seance (its panels deal new cards each time).</summary>
    public static bool inSeance;
}
