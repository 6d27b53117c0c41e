/// <summary>
/// The game's core: the world of the match.
/// </summary>
public static partial class GameKernel
{
    public static World World { get; } = new World();
}
