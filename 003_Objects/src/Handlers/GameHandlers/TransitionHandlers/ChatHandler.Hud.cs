using System;

namespace Handlers.GameHandlers.TransitionHandlers
{
    /// <summary>The chat's look the HUD sets: its unread notification, the broadcast view of big rooms, and its fading.</summary>
    public partial class ChatHandler
    {
        /// <summary>Whether the chat's unread notification shows.</summary>
        public static bool NotificationVisible { get; private set; } = true;

        /// <summary>Whether the chat shows as a broadcast (the view of big rooms).</summary>
        public static bool BroadcastEnabled { get; private set; }

        /// <summary>Whether the chat fades out when idle.</summary>
        public static bool Fading { get; private set; } = true;

        /// <summary>Raised when any of them changes.</summary>
        public static event Action StateChanged;

        public static void SetNotificationVisibility(bool visible)
        {
            NotificationVisible = visible;
            StateChanged?.Invoke();
        }

        public static void EnableBroadcast()
        {
            BroadcastEnabled = true;
            StateChanged?.Invoke();
        }

        public static void SetFadeState(bool fading)
        {
            Fading = fading;
            StateChanged?.Invoke();
        }
    }
}
