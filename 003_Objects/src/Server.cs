using System;
using System.Reflection;
using ExitGames.Client.Photon;
using Handlers.GameHandlers.PlayerHandlers;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

/// <summary>
/// The game's server: the room's master client. A function called on the server runs there: at
/// once on the master client, and from any other client it travels to the master client as a
/// Photon event (the view of the function's owner, the function's name and the entity's view).
/// </summary>
public static class Server
{
    /// <summary>The Photon event a call to the server travels as.</summary>
    public const byte ServerCallEvent = 190;

    private static readonly ServerCallReceiver receiver = new ServerCallReceiver();

    /// <summary>Listens for calls to the server from the game's start on.</summary>
    [RuntimeInitializeOnLoadMethod]
    private static void Listen() => PhotonNetwork.AddCallbackTarget(receiver);

    /// <summary>
    /// Calls the function, a method of a networked object, with the entity on the server.
    /// </summary>
    public static void CallRPCFunction(Action<PlayableEntity> function, PlayableEntity entity)
    {
        if (PhotonNetwork.IsMasterClient || !PhotonNetwork.InRoom)
        {
            function(entity);
            return;
        }

        PhotonView owner = function.Target is Component component ? PhotonView.Get(component) : null;
        if (owner == null)
        {
            Debug.LogWarning($"{function.Method.Name} was not sent to the server: its owner has no photon view.");
            return;
        }

        object[] call = { owner.ViewID, function.Method.Name, entity != null && entity.PhotonView != null ? entity.PhotonView.ViewID : -1 };
        PhotonNetwork.RaiseEvent(ServerCallEvent, call, new RaiseEventOptions { Receivers = ReceiverGroup.MasterClient }, SendOptions.SendReliable);
    }

    /// <summary>Runs the calls that reach the master client.</summary>
    private class ServerCallReceiver : IOnEventCallback
    {
        public void OnEvent(EventData photonEvent)
        {
            if (photonEvent.Code != ServerCallEvent || !PhotonNetwork.IsMasterClient || photonEvent.CustomData is not object[] call)
                return;

            PhotonView owner = PhotonView.Find((int)call[0]);
            if (owner == null)
                return;

            PlayableEntity entity = EntityManager.Instance.GetPlayerByViewId((int)call[2]);
            foreach (MonoBehaviour behaviour in owner.GetComponents<MonoBehaviour>())
            {
                MethodInfo method = behaviour.GetType().GetMethod((string)call[1],
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(PlayableEntity) }, null);
                method?.Invoke(behaviour, new object[] { entity });
            }
        }
    }
}
