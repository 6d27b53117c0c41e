using System.Collections.Generic;
using GameAnalyticsSDK;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Handlers.GameHandlers
{
    /// <summary>
    /// The local player's side of the match.
    /// </summary>
    public partial class PlayerHandler
    {
        public static PlayerHandler Instance { get; } = new PlayerHandler();

        public PlayerController GetMainPlayer() => PlayerController.LocalPlayerController;
    }

    /// <summary>
    /// The mouse cursor's drag of a body.
    /// </summary>
    public class CursorHandler
    {
        public static CursorHandler Instance { get; } = new CursorHandler();

        public bool IsDragging { get; private set; }

        public void EnableDrag() => IsDragging = true;

        public void DisableDrag(bool isMine = true)
        {
            if (isMine)
                IsDragging = false;
        }
    }

    /// <summary>
    /// Game events sent to analytics as "category:event".
    /// </summary>
    public partial class AnalyticsHandler
    {
        public static AnalyticsHandler Instance { get; } = new AnalyticsHandler();

        public void LogEventFloat(string category, string eventName) => GameAnalytics.NewDesignEvent(category + ":" + eventName);
    }

    /// <summary>
    /// Toasts waiting to show: a body found, by the player who found it.
    /// </summary>
    public static class ToastNotificationHandler
    {
        public static readonly Queue<KeyValuePair<string, string>> Queued = new Queue<KeyValuePair<string, string>>();

        public static void QueueBodyToast(string playerId, string message) => Queued.Enqueue(new KeyValuePair<string, string>(playerId, message));
    }
}
