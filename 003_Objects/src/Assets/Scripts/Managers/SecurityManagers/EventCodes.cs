/*
 * Byte event code 218 for anti-cheat traffic, the same value as Constants.GeacEvent.
 */
namespace Assets.Scripts.Managers.SecurityManagers
{
    public static partial class EventCodes
    {
        public const byte EasyAntiCheat = 218;
    }
}
