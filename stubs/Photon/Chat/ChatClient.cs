// Stand-in for the Photon client with no server (Photon.Chat): the chat client. The chat server is this
// machine: channels reach the ChatClients here that subscribed to them, and each client hands what reached it
// to its IChatClientListener when Service() pumps its queue.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;

namespace Photon.Chat
{
    /// <summary>
    /// Connect here goes straight from Uninitialized to ConnectingToFrontEnd. On the next Service
    /// it reaches ConnectedToFrontEnd with a single OnChatStateChange, skipping the name-server and
    /// authentication states that Photon Chat reports on the way. Disconnect likewise jumps
    /// straight to Disconnected, without passing through Disconnecting.
    /// </summary>
    public enum ChatState
    {
        Uninitialized, ConnectingToNameServer, ConnectedToNameServer, Authenticating, Authenticated,
        DisconnectingFromNameServer, ConnectingToFrontEnd, ConnectedToFrontEnd, DisconnectingFromFrontEnd,
        QueuedComingFromFrontEnd, Disconnecting, Disconnected, ConnectWithFallbackProtocol
    }

    public interface IChatClientListener
    {
        void DebugReturn(DebugLevel level, string message);
        void OnDisconnected();
        void OnConnected();
        void OnChatStateChange(ChatState state);
        void OnGetMessages(string channelName, string[] senders, object[] messages);
        void OnPrivateMessage(string sender, object message, string channelName);
        void OnSubscribed(string[] channels, bool[] results);
        void OnUnsubscribed(string[] channels);
        void OnStatusUpdate(string user, int status, bool gotMessage, object message);
        void OnUserSubscribed(string channel, string user);
        void OnUserUnsubscribed(string channel, string user);
    }

    public class AuthenticationValues
    {
        public string UserId { get; set; }

        public AuthenticationValues() { }

        public AuthenticationValues(string userId) { UserId = userId; }
    }

    /// <summary>The chat app settings the game reads its app id from.</summary>
    public class ChatAppSettings
    {
        public static string AppId;
    }

    public class ChatClient
    {
        /// <summary>The channels of this machine's chat server and the clients subscribed to each.</summary>
        private static readonly Dictionary<string, List<ChatClient>> channels = new Dictionary<string, List<ChatClient>>();

        private readonly IChatClientListener listener;
        private readonly Queue<Action> incoming = new Queue<Action>();
        private ChatState state = ChatState.Uninitialized;

        public string AppId { get; private set; }
        public string AppVersion { get; private set; }
        public AuthenticationValues AuthValues { get; set; }
        public ConnectionProtocol TransportProtocol { get; set; }
        public string UserId { get { return AuthValues?.UserId; } }
        public ChatState State { get { return state; } }
        public bool CanChat { get { return state == ChatState.ConnectedToFrontEnd; } }

        public ChatClient(IChatClientListener listener, ConnectionProtocol protocol = ConnectionProtocol.Udp)
        {
            this.listener = listener;
            TransportProtocol = protocol;
        }

        public bool Connect(string appId, string appVersion, AuthenticationValues authValues)
        {
            if (state == ChatState.ConnectedToFrontEnd || state == ChatState.ConnectingToFrontEnd) return false;
            // Any app id is stored and accepted here, whereas Photon Chat's server refuses to
            // authenticate an unknown one.
            AppId = appId;
            AppVersion = appVersion;
            AuthValues = authValues ?? new AuthenticationValues(Guid.NewGuid().ToString());
            if (string.IsNullOrEmpty(AuthValues.UserId)) AuthValues.UserId = Guid.NewGuid().ToString();
            state = ChatState.ConnectingToFrontEnd;
            incoming.Enqueue(() =>
            {
                state = ChatState.ConnectedToFrontEnd;
                listener.OnChatStateChange(state);
                listener.OnConnected();
            });
            return true;
        }

        public void Disconnect()
        {
            if (state == ChatState.Disconnected || state == ChatState.Uninitialized) return;
            foreach (var subscribers in channels.Values) subscribers.Remove(this);
            state = ChatState.Disconnected;
            incoming.Enqueue(() =>
            {
                listener.OnChatStateChange(ChatState.Disconnected);
                listener.OnDisconnected();
            });
        }

        /// <summary>Hands the listener everything that reached this client before the call.</summary>
        public void Service()
        {
            for (int count = incoming.Count; count > 0 && incoming.Count > 0; count--) incoming.Dequeue()();
        }

        public bool Subscribe(string[] channelNames)
        {
            if (!CanChat || channelNames == null || channelNames.Length == 0) return false;
            foreach (string name in channelNames)
            {
                if (!channels.TryGetValue(name, out var subscribers)) channels[name] = subscribers = new List<ChatClient>();
                if (!subscribers.Contains(this)) subscribers.Add(this);
            }
            string[] subscribed = channelNames.ToArray();
            incoming.Enqueue(() => listener.OnSubscribed(subscribed, subscribed.Select(_ => true).ToArray()));
            return true;
        }

        public bool Unsubscribe(string[] channelNames)
        {
            if (!CanChat || channelNames == null || channelNames.Length == 0) return false;
            foreach (string name in channelNames)
                if (channels.TryGetValue(name, out var subscribers)) subscribers.Remove(this);
            string[] unsubscribed = channelNames.ToArray();
            incoming.Enqueue(() => listener.OnUnsubscribed(unsubscribed));
            return true;
        }

        /// <summary>Sends a message to every client here subscribed to the channel, this one included.</summary>
        public bool PublishMessage(string channelName, object message)
        {
            if (!CanChat) return false;
            if (!channels.TryGetValue(channelName ?? "", out var subscribers) || !subscribers.Contains(this))
            {
                listener.DebugReturn(DebugLevel.ERROR, "PublishMessage failed: not subscribed to channel '" + channelName + "'.");
                return false;
            }
            string sender = UserId;
            foreach (var client in subscribers.ToList())
                client.incoming.Enqueue(() => client.listener.OnGetMessages(channelName, new[] { sender }, new[] { message }));
            return true;
        }
    }
}
