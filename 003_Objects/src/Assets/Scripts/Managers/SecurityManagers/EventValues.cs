/*
 * Byte values 0 and 1, named for anti-cheat join and beat.
 */
namespace Assets.Scripts.Managers.SecurityManagers
{
    public static class EventValues
    {
        public const byte EasyAntiCheatJoin = 0;
        public const byte EasyAntiCheatBeat = 1;
    }
}
