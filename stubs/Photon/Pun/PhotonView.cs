// Stand-in for the Photon client with no server (Photon.Pun): the networked object's view. An RPC calls the
// [PunRPC] methods of the view's GameObject by reflection, for the targets on this machine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun
{
    /// <summary>
    /// An RPC here is a direct, synchronous reflection call on this machine, with no serialization
    /// and no trip through a server. Receiving methods therefore get the caller's own argument
    /// objects, and they run before RPC returns.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class PunRPC : Attribute
    {
    }

    public enum RpcTarget { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

    public struct PhotonMessageInfo
    {
        private readonly int timeInt;
        public readonly Player Sender;
        public readonly PhotonView photonView;

        public PhotonMessageInfo(Player player, int timestamp, PhotonView view)
        {
            Sender = player;
            timeInt = timestamp;
            photonView = view;
        }

        public double SentServerTime { get { return (uint)timeInt / 1000.0; } }
        public int SentServerTimestamp { get { return timeInt; } }

        public override string ToString() { return "[PhotonMessageInfo: Sender='" + Sender + "' Senttime=" + SentServerTime + "]"; }
    }

    public class PhotonView : MonoBehaviour
    {
        private int viewIdField;
        private bool registered;
        private int ownerActorNr;

        public int InstantiationId;
        public object[] InstantiationData;

        /// <summary>Whether the game shows this view's object; kept as the game sets it.</summary>
        public bool IsVisible { get; set; } = true;

        public int ViewID
        {
            get { return viewIdField; }
            set
            {
                if (registered) PhotonNetwork.Unregister(this);
                viewIdField = value;
                if (registered) PhotonNetwork.Register(this);
            }
        }

        /// <summary>The actor that owns this view; 0 for a scene or room object.</summary>
        public int OwnerActorNr
        {
            get { return ownerActorNr; }
            set { ownerActorNr = value; }
        }

        public bool IsRoomView { get { return ownerActorNr == 0; } }

        public Player Owner { get { return PhotonNetwork.CurrentRoom?.GetPlayer(ownerActorNr); } }

        public Player Controller { get { return IsRoomView || Owner == null ? PhotonNetwork.MasterClient : Owner; } }
        public int ControllerActorNr { get { return Controller != null ? Controller.ActorNumber : 0; } }

        /// <summary>Whether this client controls the view: its owner (this client's player; another client on this machine
        /// seats its own), or the master client for room objects (or out of a room).</summary>
        public bool IsMine
        {
            get
            {
                if (!PhotonNetwork.InRoom) return true;
                return IsRoomView || Owner == null ? PhotonNetwork.IsMasterClient : Owner.Equals(PhotonNetwork.LocalPlayer);
            }
        }

        protected internal void Awake()
        {
            registered = true;
            PhotonNetwork.Register(this);
        }

        protected internal void OnDestroy()
        {
            PhotonNetwork.Unregister(this);
            registered = false;
        }

        public void TransferOwnership(Player newOwner) { TransferOwnership(newOwner != null ? newOwner.ActorNumber : 0); }

        public void TransferOwnership(int newOwnerId) { ownerActorNr = newOwnerId; }

        /// <summary>Asks the owner for the view; the owner is on this machine and grants it.</summary>
        public void RequestOwnership() { ownerActorNr = PhotonNetwork.LocalPlayer.ActorNumber; }

        public void RPC(string methodName, RpcTarget target, params object[] parameters)
        {
            if (!CanSend(methodName)) return;
            // AllViaServer and AllBufferedViaServer run at once inside this call, where PUN runs
            // them only when the server sends them back. The buffered targets keep nothing for
            // players who join later. Others, and MasterClient while another client is master, run
            // nothing at all.
            bool here = target == RpcTarget.All || target == RpcTarget.AllBuffered || target == RpcTarget.AllViaServer
                || target == RpcTarget.AllBufferedViaServer || (target == RpcTarget.MasterClient && PhotonNetwork.IsMasterClient);
            if (here) ExecuteRpc(methodName, parameters);
        }

        public void RPC(string methodName, Player targetPlayer, params object[] parameters)
        {
            if (!CanSend(methodName)) return;
            if (targetPlayer == null) UnityEngine.Debug.LogError("RPC method '" + methodName + "' was not sent: the target player is null.");
            else if (targetPlayer.Equals(PhotonNetwork.LocalPlayer)) ExecuteRpc(methodName, parameters);
        }

        private bool CanSend(string methodName)
        {
            if (string.IsNullOrEmpty(methodName))
            {
                UnityEngine.Debug.LogError("RPC method name cannot be null or empty.");
                return false;
            }
            if (PhotonNetwork.CurrentRoom == null)
            {
                UnityEngine.Debug.LogWarning("RPCs can only be sent in rooms. Call of \"" + methodName + "\" gets executed locally only, if at all.");
                return false;
            }
            return true;
        }

        /// <summary>Calls each [PunRPC] method of that name on this GameObject's MonoBehaviours whose parameters fit,
        /// adding the PhotonMessageInfo where the method takes one last.</summary>
        private void ExecuteRpc(string methodName, object[] parameters)
        {
            parameters ??= new object[0];
            var info = new PhotonMessageInfo(PhotonNetwork.LocalPlayer, PhotonNetwork.ServerTimestamp, this);
            int found = 0;
            foreach (var behaviour in GetComponents<MonoBehaviour>())
            {
                if (behaviour == null) continue;
                foreach (var method in RpcMethods(behaviour.GetType()).Where(m => m.Name == methodName))
                {
                    var types = method.GetParameters().Select(p => p.ParameterType).ToArray();
                    object[] args = null;
                    if (Fits(types, parameters)) args = parameters;
                    else if (types.Length == parameters.Length + 1 && types[types.Length - 1] == typeof(PhotonMessageInfo) && Fits(types.Take(parameters.Length).ToArray(), parameters))
                        args = parameters.Concat(new object[] { info }).ToArray();
                    if (args == null) continue;
                    found++;
                    var result = method.Invoke(behaviour, args);
                    if (result is System.Collections.IEnumerator routine) behaviour.StartCoroutine(routine);
                }
            }
            if (found == 0)
                UnityEngine.Debug.LogError("PhotonView with ID " + ViewID + " has no (non-static) method \"" + methodName + "\" marked with the [PunRPC](C#) or @PunRPC(JS) property! Args: " + string.Join(", ", parameters.Select(p => p?.GetType().Name ?? "null")));
        }

        private static readonly Dictionary<Type, MethodInfo[]> rpcMethods = new Dictionary<Type, MethodInfo[]>();

        private static MethodInfo[] RpcMethods(Type type)
        {
            if (!rpcMethods.TryGetValue(type, out var methods))
            {
                var all = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    all.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.IsDefined(typeof(PunRPC), true) && !all.Any(a => a.GetBaseDefinition() == m.GetBaseDefinition())));
                rpcMethods[type] = methods = all.ToArray();
            }
            return methods;
        }

        private static bool Fits(Type[] types, object[] args)
        {
            if (types.Length != args.Length) return false;
            for (int i = 0; i < types.Length; i++)
                if (args[i] == null ? types[i].IsValueType && Nullable.GetUnderlyingType(types[i]) == null : !types[i].IsInstanceOfType(args[i])) return false;
            return true;
        }

        /// <summary>The view on this object or the nearest parent.</summary>
        public static PhotonView Get(Component component) { return component.GetComponentInParent<PhotonView>(); }

        public static PhotonView Get(GameObject gameObj) { return gameObj.GetComponentInParent<PhotonView>(); }

        public static PhotonView Find(int viewID) { return PhotonNetwork.GetPhotonView(viewID); }

        public override string ToString()
        {
            return string.Format("View {0} on {1} {2}", ViewID, gameObject != null ? gameObject.name : "GO==null", IsRoomView ? "(scene)" : "");
        }
    }

    public static class PunExtensions
    {
        public static PhotonView GetPhotonView(this GameObject go) { return go.GetComponent<PhotonView>(); }
    }
}
