using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Managers.GameManagers;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The maps' event modules: a map registers its module (a MapEvents component) once it loads,
    /// and gets it back to forward its events to. The map in play hears the room's map events
    /// (their payload: the event, then its data) and the players who leave the room.
    /// </summary>
    public static class MapEventManager
    {
        /// <summary>The Photon event code the maps' events travel under.</summary>
        public const byte MapEventCode = (byte)PluginEvents.EEventType.Map;

        private static readonly List<Component> modules = new List<Component>();

        private static readonly RoomListener listener = new RoomListener();

        /// <summary>The modules registered, in order; a module's index is its registration index.</summary>
        public static IReadOnlyList<Component> Modules => modules;

        /// <summary>
        /// Registers the module of that type for the map: the one on the map's object, added there
        /// when it has none. Registering it again gives the same module.
        /// </summary>
        public static Component RegisterEventModule(Type moduleType, MonoBehaviour map)
        {
            Component module = map.GetComponent(moduleType);
            if (module == null)
                module = map.gameObject.AddComponent(moduleType);
            modules.RemoveAll(m => m == null);
            if (!modules.Contains(module))
                modules.Add(module);
            return module;
        }

        /// <summary>The map in play hears the room's map events and its players leaving (once; the last map joined).</summary>
        public static void Listen(IMap map)
        {
            listener.map = map;
            PhotonNetwork.AddCallbackTarget(listener);
        }

        /// <summary>Sends the map's event with its data to the target players' map.</summary>
        public static void Send(Enum mapEvent, RpcTarget target, params object[] data)
        {
            var content = new object[data.Length + 1];
            content[0] = mapEvent;
            Array.Copy(data, 0, content, 1, data.Length);
            ReceiverGroup receivers = target == RpcTarget.Others || target == RpcTarget.OthersBuffered ? ReceiverGroup.Others
                : target == RpcTarget.MasterClient ? ReceiverGroup.MasterClient : ReceiverGroup.All;
            PhotonNetwork.RaiseEvent(MapEventCode, content, new RaiseEventOptions { Receivers = receivers }, SendOptions.SendReliable);
        }

        private sealed class RoomListener : IOnEventCallback, IInRoomCallbacks
        {
            public IMap map;

            private bool InPlay => map is MapManager manager && manager != null;

            public void OnEvent(EventData photonEvent)
            {
                if (photonEvent.Code == MapEventCode && photonEvent.CustomData is object[] content && content.Length > 0 && InPlay)
                    map.OnMapEventReceive(content);
            }

            public void OnPlayerLeftRoom(Player otherPlayer)
            {
                if (InPlay && GameManager.Instance != null && GameManager.Instance.GetPlayerEntity(otherPlayer.UserId) is { } leaver)
                    GameManager.Instance.OnPlayerQuitEvent(leaver);
            }

            public void OnPlayerEnteredRoom(Player newPlayer) { }
            public void OnRoomPropertiesUpdate(Hashtable propertiesThatChanged) { }
            public void OnPlayerPropertiesUpdate(Player targetPlayer, Hashtable changedProps) { }
            public void OnMasterClientSwitched(Player newMasterClient) { }
        }
    }
}
