using System;
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

/// <summary>
/// The panels' messages to the other players of the room: each goes as its type's name with its
/// JSON; MessageReceived gives the ones the others send.
/// </summary>
public static class NetMessage
{
    /// <summary>The Photon event code the panels' messages travel under.</summary>
    public const byte MessageEventCode = (byte)PluginEvents.EEventType.MiniGame;

    private const string Tag = "NetMessage";
    private static bool listening;

    /// <summary>Raised for each message another player sends: its type's name and its JSON.</summary>
    public static event Action<string, string> MessageReceived;

    /// <summary>Sends the message to the other players of the room (nothing is sent outside a room).</summary>
    public static void OnMessage(object message)
    {
        Listen();
        if (message == null || !PhotonNetwork.InRoom)
            return;
        PhotonNetwork.RaiseEvent(MessageEventCode, new object[] { Tag, message.GetType().Name, JsonUtility.ToJson(message) },
            new RaiseEventOptions { Receivers = ReceiverGroup.Others }, SendOptions.SendReliable);
    }

    private static void Listen()
    {
        if (listening)
            return;
        listening = true;
        PhotonNetwork.NetworkingClient.EventReceived += data =>
        {
            if (data.Code == MessageEventCode && data.CustomData is object[] content && content.Length == 3 && content[0] as string == Tag)
                MessageReceived?.Invoke(content[1] as string, content[2] as string);
        };
    }
}
