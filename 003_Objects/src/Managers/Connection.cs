using System;
using System.Collections.Generic;
using System.Linq;
using Objects.Enums;
using Photon.Pun;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The connection's room services: the room the AIs are gossiped in, its debug log, and data
    /// broadcast to the players with a function run on it where it arrives.
    /// </summary>
    public static class Connection
    {
        public static GossipRoom GossipRoom { get; } = new GossipRoom();

        public static ConnectionDebugLogger DebugLogger { get; } = new ConnectionDebugLogger();

        /// <summary>
        /// Broadcasts the data to the targets; where it arrives the function runs on it. With no
        /// server here, it arrives on this machine when the targets include it; hands back the
        /// function's result (null when it did not run here).
        /// </summary>
        public static object[] BroadcastDataAndInvokeFunction(EPlayerConnectionFlags flags, Func<object[], PhotonMessageInfo, object[]> function,
            object[] params_in, RpcTarget targets)
        {
            bool reachesHere = targets != RpcTarget.Others && targets != RpcTarget.OthersBuffered
                && (targets != RpcTarget.MasterClient || PhotonNetwork.IsMasterClient);
            return reachesHere ? function(params_in ?? new object[0], new PhotonMessageInfo()) : null;
        }
    }

    /// <summary>The connection's debug log: each line goes to the console at its level.</summary>
    public class ConnectionDebugLogger
    {
        public void Log(string message, LogType type) => Debug.unityLogger.Log(type, message);
    }

    /// <summary>The room the AIs are gossiped in: each AI's spawn by its key, and what it replicates.</summary>
    public class GossipRoom
    {
        private readonly Dictionary<string, AISpawnInfo> aiSpawns = new Dictionary<string, AISpawnInfo>();

        public GossipReplication GossipReplication { get; } = new GossipReplication();

        /// <summary>Adds (or replaces) the spawn of the AI of that key.</summary>
        public void SetAISpawn(string key, AISpawnInfo spawn) => aiSpawns[key] = spawn;

        /// <summary>The AIs' keys and their spawns, in the same order.</summary>
        public void GetListsForKeys(out string[] keys, out AISpawnInfo[] spawns)
        {
            keys = aiSpawns.Keys.ToArray();
            spawns = keys.Select(k => aiSpawns[k]).ToArray();
        }
    }
}
