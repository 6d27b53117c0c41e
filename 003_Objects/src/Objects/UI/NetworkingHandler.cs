using ExitGames.Client.Photon;
using Newtonsoft.Json;
using Photon.Pun;
using Photon.Realtime;

namespace Objects.UI
{
    /// <summary>The room events the player list sends, and their Photon event codes.</summary>
    public static class NetEvent
    {
        /// <summary>The first code of these events (codes 0-199 are the game's own).</summary>
        public const byte FirstCode = 170;

        public enum EventType
        {
            GlobalBlockChat,
            LocalBlockChat,
            MutePlayer
        }

        public static byte Code(EventType type) => (byte)(FirstCode + (int)type);
    }

    /// <summary>Whose chat is blocked, and whether it is blocked (false: enabled again).</summary>
    public class ChatArgs
    {
        public string userId;
        public bool justBlock;
    }

    /// <summary>Sends the player list's events to everyone in the room.</summary>
    public static class NetworkingHandler
    {
        /// <summary>Raises the event for every player (this one too), its arguments as JSON.</summary>
        public static bool BroadcastEvent(NetEvent.EventType type, object args) =>
            PhotonNetwork.RaiseEvent(NetEvent.Code(type), JsonConvert.SerializeObject(args),
                new RaiseEventOptions { Receivers = ReceiverGroup.All }, SendOptions.SendReliable);
    }
}
