using System;
using System.Collections.Generic;
using Objects.UI;

namespace Handlers.CommonHandlers
{
    /// <summary>
    /// Kick requests in modded rooms: the kicks pending, the players kicked, and the cooldown
    /// between requests (milliseconds; it depends on the room and on who asks).
    /// </summary>
    public static class ModdedRoomKickRatification
    {
        /// <summary>A kick request for a player.</summary>
        public class KickStatus
        {
            public string UserId;
            public string KickedBy;
            public bool BeingKicked = true;
        }

        public const double NotInModdedRoomCooldown = 60000;
        public const double InModdedRoomCooldown = 30000;
        public const double PerPersonCooldown = 45000;
        public const double AdminCooldown = 5000;

        /// <summary>How many kicks may be pending at once.</summary>
        public const int KickConcurrency = 2;

        public static List<KickStatus> kickStatuses = new List<KickStatus>();

        /// <summary>The ids of the players kicked from the room.</summary>
        public static List<string> kicked = new List<string>();

        private static DateTime lastRequest = DateTime.MinValue;
        private static double lastCooldown;

        /// <summary>Milliseconds left of the cooldown of the last request.</summary>
        public static double CooldownRemaining() =>
            Math.Max(0, lastCooldown - (DateTime.UtcNow - lastRequest).TotalMilliseconds);

        /// <summary>Whether less than the cooldown has passed since the last request.</summary>
        public static bool StillOnCooldown(double cooldown) => (DateTime.UtcNow - lastRequest).TotalMilliseconds < cooldown;

        /// <summary>Asks to kick the player of the row; the request starts a cooldown.</summary>
        public static void AddPendingKick(PlayerRow row)
        {
            kickStatuses.Add(new KickStatus { UserId = row.UID, KickedBy = Photon.Pun.PhotonNetwork.LocalPlayer?.UserId });
            lastRequest = DateTime.UtcNow;
            lastCooldown = NotInModdedRoomCooldown;
        }
    }
}
