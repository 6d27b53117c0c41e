/*
 * Byte event codes 218 and 220; GeacEvent equals EventCodes.EasyAntiCheat.
 */
namespace Assets.Scripts.Managers.SecurityManagers
{
    public static class Constants
    {
        public const byte GeacEvent = 218;
        public const byte GeacClose = 220;
    }
}
