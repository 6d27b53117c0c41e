using System.Collections.Generic;

namespace Handlers.CommonHandlers
{
    /// <summary>
    /// The voice channels the client listens to: the room it is subscribed to, its subscription
    /// state and the loudest player's level, as a bug report records them.
    /// </summary>
    public class VoiceSubscriptions
    {
        /// <summary>The subscription state: a node per player listened to.</summary>
        public class SubscriptionState
        {
            public List<string> Nodes = new List<string>();
        }

        public static VoiceSubscriptions Instance { get; } = new VoiceSubscriptions();

        public string CurrentRoom = "";

        public SubscriptionState State = new SubscriptionState();

        /// <summary>The analyzer level asked of the loudest player subscribed to.</summary>
        public float pendingGetAnalyzerLevel;

        /// <summary>The connection statistics of the voice channel, as text.</summary>
        public string PollRTCStats() => $"room={CurrentRoom}; subscriptions={State.Nodes.Count}";
    }
}
