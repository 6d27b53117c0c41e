using Handlers.GameHandlers.PlayerHandlers;
using Objects.PlayerRoles.Classic;

namespace Managers
{
    /// <summary>
    /// The mime's mark and mimicry.
    /// </summary>
    public partial class PlayerManager
    {
        /// <summary>The local mime marks the target.</summary>
        public void SendMimeMarkReplication(PlayableEntity target)
        {
            MimeMarkedTarget = target;
            MimeActive = false;
            string code = target != null ? target.Player.FriendCode : null;
            if (code == null || !markEvents.TryGetValue(code, out var list)) return;
            markEvents.Remove(code);
            foreach (var onMarked in list) onMarked();
        }

        /// <summary>The local mime starts mimicking the marked player.</summary>
        public void SendStartMimeReplication()
        {
            if (MimeMarkedTarget == null) return;
            MimeActive = true;
            var mime = LocalPlayer != null ? LocalPlayer.PlayerRole as Mime : null;
            mime?.OnStartMiming(MimeMarkedTarget.Player.FriendCode);
        }

        public void SendStopMimeReplication()
        {
            MimeActive = false;
            MimeMarkedTarget = null;
        }

        /// <summary>The local mime kills the player it mimics.</summary>
        public void GlobalMimeKill()
        {
            if (!MimeActive || MimeMarkedTarget == null || LocalPlayer == null) return;
            LocalPlayer.Player.CmdCheckMurder(MimeMarkedTarget.Player);
            SendStopMimeReplication();
        }

    }
}
