using System;
using Managers;
using UnityEngine.Events;

namespace Objects.PlayerRoles.Classic
{
    public partial class Hawk
    {
        /// <summary>The messages the hawk's role sends (the first byte of its replication).</summary>
        private enum RPC : byte
        {
            AtomicBreath
        }

        private const string SOURCE = nameof(Hawk);

        /// <summary>Raised when the hawk's atomic breath unlocks.</summary>
        private readonly UnityEvent onAtomicBreathUnlocked = new UnityEvent();

        /// <summary>Unlocks the atomic breath.</summary>
        public void UnlockAtomicBreath() => onAtomicBreathUnlocked.Invoke();

        /// <summary>Sends the message to the hawk's role on every client.</summary>
        private void SendToAll(RPC rpc) => PlayerManager.Instance.Broadcast(((byte)rpc).ToString(), PlayerId);

        /// <summary>Runs the call on the client of the hawk's player only.</summary>
        private void HandleLocalCall(Action call)
        {
            if (IsLocalPlayer) call?.Invoke();
        }
    }
}
