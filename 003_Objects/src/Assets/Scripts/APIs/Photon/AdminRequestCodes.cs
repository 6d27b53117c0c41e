/*
 * Assigns distinct byte codes 1 through 8 to admin actions such as teleporting players, ending the
 * game, kicking others, taking host or revealing all roles; zero is left unassigned.
 */
using Beebyte.Obfuscator;
using System.Reflection;

namespace Assets.Scripts.APIs.Photon
{
    [ObfuscationAttribute(Exclude = false)]
    [ReplaceLiteralsWithNameAttribute]
    public static class AdminRequestCodes
    {
        public const byte TeleportPlayersToMe = 1;

        public const byte ForcefullyEndGame = 2;

        public const byte ForcefullyKillOthers = 3;

        public const byte ForcefullyKickOthers = 4;

        public const byte ForcefullyTakeHost = 5;

        public const byte ForcefullyCallMeeting = 6;

        public const byte TriggerHunts = 7;

        public const byte RevealAllRoles = 8;
    }
}
