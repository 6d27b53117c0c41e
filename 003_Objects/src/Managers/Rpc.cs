using System;
using System.Collections.Generic;
using Photon.Pun;
using Photon.Voice.Unity;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The room's calls: which players are in it, each player's mute settings, muting this
    /// machine's microphone, and callbacks scheduled for the next frame.
    /// </summary>
    public static class Rpc
    {
        private static readonly Dictionary<int, RoomPlayer> players = new Dictionary<int, RoomPlayer>();

        /// <summary>Whether the entity of that unique id is in the room.</summary>
        public static bool IsPlayerInRoom(int uniqueId) => Sandbox.GetEntityFromUniqueId(uniqueId) != null;

        /// <summary>The room's settings of the player of that unique id.</summary>
        public static RoomPlayer GetPlayer(int uniqueId)
        {
            if (!players.TryGetValue(uniqueId, out RoomPlayer player))
                players[uniqueId] = player = new RoomPlayer();
            return player;
        }

        /// <summary>This machine's microphones stop (or go back to) sending.</summary>
        public static void MuteInputAudio(bool mute)
        {
            foreach (Recorder recorder in UnityEngine.Object.FindObjectsOfType<Recorder>())
                recorder.TransmitEnabled = !mute;
        }

        /// <summary>Runs the callback on the next frame.</summary>
        public static void ScheduleCallback(Action callback) => Coroutines.Delay(callback);
    }

    /// <summary>A player's settings in the room.</summary>
    public class RoomPlayer
    {
        public bool IsMuted;
        public bool IsMutedVolumeMaster;
    }
}
