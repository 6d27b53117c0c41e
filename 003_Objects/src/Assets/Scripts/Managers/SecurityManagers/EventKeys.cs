/*
 * Byte keys 0 to 2, named for an anti-cheat event's type, time and message.
 */
namespace Assets.Scripts.Managers.SecurityManagers
{
    public static class EventKeys
    {
        public const byte EasyAntiCheatTypeKey = 0;
        public const byte EasyAntiCheatTimeKey = 1;
        public const byte EasyAntiCheatMessageKey = 2;
    }
}
