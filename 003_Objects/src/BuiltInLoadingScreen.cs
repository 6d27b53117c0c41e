/// <summary>
/// The loading screens the game shows while it waits on the network.
/// </summary>
public enum BuiltInLoadingScreen
{
    joiningRoom,
    loginBonus
}
