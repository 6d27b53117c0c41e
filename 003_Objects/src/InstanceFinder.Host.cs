public static partial class InstanceFinder
{
    /// <summary>Whether this client hosts the game (it is the master client, the server).</summary>
    public static bool IsHost => IsServer;
}
