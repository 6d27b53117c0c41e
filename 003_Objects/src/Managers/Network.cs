using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Handlers.GameHandlers.PlayerHandlers;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

namespace Managers
{
    /// <summary>The game's connection: whether it is online, whether this machine hosts, and the connection itself.</summary>
    public static class Network
    {
        public static NetworkConnection CurrentConnection { get; } = new NetworkConnection();

        /// <summary>Connected to a server (not playing offline).</summary>
        public static bool IsOnline => PhotonNetwork.IsConnected && !PhotonNetwork.OfflineMode;

        /// <summary>This machine hosts the game: the master client of the room, or alone.</summary>
        public static bool IsHost => !PhotonNetwork.InRoom || PhotonNetwork.IsMasterClient;
    }

    /// <summary>
    /// One connection to the game: what is replicated over it, its log, the entity it drives, and
    /// the instructions players send to the host.
    /// </summary>
    public class NetworkConnection
    {
        /// <summary>The Photon event code the instructions to the host travel under.</summary>
        public const byte InstructionEventCode = (byte)PluginEvents.EEventType.Communication;

        private const string InstructionTag = "Instruction";
        private readonly List<string> log = new List<string>();
        private bool listening;

        public GossipReplication GossipReplication { get; } = new GossipReplication();

        /// <summary>Raised on the host for each instruction a player sends it: the sender's name and the instruction.</summary>
        public event Action<string, object[]> InstructionReceived;

        public bool IsHost => Network.IsHost;

        /// <summary>Whether the scene was cloned for the match (set when the match clones it).</summary>
        public bool IsSceneCloned { get; set; }

        /// <summary>The entity this connection drives: the local one.</summary>
        public PlayableEntity CurrentActiveEntity => PlayableEntity.Instance;

        public IReadOnlyList<string> LogLines => log;

        /// <summary>Adds the line to the connection's log and the console.</summary>
        public void AppendLogLine(string line, LogType type)
        {
            log.Add(line);
            Debug.unityLogger.Log(type, line);
        }

        /// <summary>Moves the lantern at the target place (the object of the 3D collider there) to the location.</summary>
        public void LanternForceLocation(Vector3 target, Vector3 location)
        {
            foreach (Collider collider in Physics.OverlapSphere(target, 0.01f))
                collider.transform.position = location;
        }

        /// <summary>
        /// Sends the instruction to the host: on the host it is taken at once, else it goes to the
        /// master client as a room event.
        /// </summary>
        public void UserSendInstructionToServer(object sender, object[] instruction)
        {
            Listen();
            string from = sender is UnityEngine.Object unityObject ? unityObject.name : sender?.ToString();
            if (IsHost)
                InstructionReceived?.Invoke(from, instruction);
            else
                PhotonNetwork.RaiseEvent(InstructionEventCode, new object[] { InstructionTag, from, instruction },
                    new RaiseEventOptions { Receivers = ReceiverGroup.MasterClient }, SendOptions.SendReliable);
        }

        private void Listen()
        {
            if (listening)
                return;
            listening = true;
            PhotonNetwork.NetworkingClient.EventReceived += data =>
            {
                if (data.Code == InstructionEventCode && data.CustomData is object[] content && content.Length == 3
                    && content[0] as string == InstructionTag && IsHost)
                    InstructionReceived?.Invoke(content[1] as string, content[2] as object[]);
            };
        }
    }

    /// <summary>What the game replicates to every player: its AIs, unlocked machines and players in the game.</summary>
    public class GossipReplication
    {
        /// <summary>The machines unlocked in the match, by name.</summary>
        public List<string> UnlockedMachines { get; } = new List<string>();

        /// <summary>The AIs (bot-played entities) in the game.</summary>
        public int AIToSpawnCount => Sandbox.AllPlayableEntities.Count(p => p.localPlayerBot != null);

        /// <summary>The unique ids of the entities still in the game (alive).</summary>
        public List<int> GetInGamePlayerList() => Sandbox.AllPlayableEntities.Where(p => p.IsAlive).Select(p => p.UniqueId).ToList();
    }
}
