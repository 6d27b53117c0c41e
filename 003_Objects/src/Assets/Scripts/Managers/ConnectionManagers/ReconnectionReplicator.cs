/*
 * Static class with no members, so it holds no state and does nothing.
 */
namespace Assets.Scripts.Managers.ConnectionManagers
{
    public static class ReconnectionReplicator
    {
    }
}
