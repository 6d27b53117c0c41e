using System;
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;

namespace Managers
{
    /// <summary>
    /// The meeting: the players helium lifted during it.
    /// </summary>
    public class MeetingManager
    {
        public static MeetingManager Instance { get; } = new MeetingManager();

        public readonly HashSet<PlayableEntity> Heliumed = new HashSet<PlayableEntity>();

        public void AddHelium(PlayableEntity player)
        {
            if (player != null) Heliumed.Add(player);
        }

        /// <summary>Raised when a meeting is called and when it ends, for a living local player.</summary>
        public static event Action onMeetingCalled;
        public static event Action onMeetingEnd;

        /// <summary>The same, for a dead local player.</summary>
        public static event Action onMeetingCalledDead;
        public static event Action onMeetingEndDead;

        private static bool LocalPlayerDead => PlayableEntity.Instance != null && PlayableEntity.Instance.IsDead;

        /// <summary>A meeting was called: tells the listeners for the local player's state.</summary>
        public static void MeetingCalled() => (LocalPlayerDead ? onMeetingCalledDead : onMeetingCalled)?.Invoke();

        /// <summary>The meeting ended: tells the listeners for the local player's state.</summary>
        public static void MeetingEnded() => (LocalPlayerDead ? onMeetingEndDead : onMeetingEnd)?.Invoke();
    }
}
