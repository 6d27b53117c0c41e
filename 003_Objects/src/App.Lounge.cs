using System;
using System.Collections.Generic;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The lounge app's shared state: the signed-in session, the scenes, the room's players and knocks, and the game's progress.
/// </summary>
public static partial class App
{
    /// <summary>
    /// The signed-in player's session.
    /// </summary>
    public class RealtimeSession
    {
        public string Uid = string.Empty;
        public string DisplayName = string.Empty;
        /// <summary>The player's authorization entries; the first is the account's.</summary>
        public string[] Authorization = { string.Empty };
        /// <summary>Set while the player rides a vehicle.</summary>
        public bool PlayerHasVehicle;
    }

    /// <summary>
    /// The scenes.
    /// </summary>
    public class SceneState
    {
        public string CurrentScene => SceneManager.GetActiveScene().name;
    }

    /// <summary>
    /// The room's players, found by the photon player they belong to.
    /// </summary>
    public class RoomPlayerList : List<PlayerMovement>
    {
        public int IndexOf(Player owner) => FindIndex(p => p.Owner == owner);
    }

    /// <summary>
    /// The room: its players.
    /// </summary>
    public class RoomHandler
    {
        public readonly RoomPlayerList PlayerList = new RoomPlayerList();
    }

    /// <summary>
    /// The doors' knocks: sent to the room, and raised when one arrives (player id, door).
    /// </summary>
    public class KnockHandlers
    {
        public event Action<string, int> KnockOnDoorEvent;
        public event Action<string, int> ExitDoorEvent;

        /// <summary>Knocks on the door, as the local player.</summary>
        public void KnockOn(int door) => KnockOnDoorEvent?.Invoke(Realtime.Uid, door);

        /// <summary>Goes out by the door, as the local player.</summary>
        public void ExitDoor(int door) => ExitDoorEvent?.Invoke(Realtime.Uid, door);
    }

    /// <summary>
    /// The local player's hero.
    /// </summary>
    public class Playable
    {
        public Transform PlayerHeroObject;
    }

    /// <summary>
    /// The app's handlers: the local player, the room and its knocks.
    /// </summary>
    public class Master
    {
        public PlayerMovement LocalPlayer;
        public readonly Playable LocalPlayable = new Playable();
        public readonly RoomHandler RoomHandler = new RoomHandler();
        public readonly KnockHandlers KnockHandlers = new KnockHandlers();
    }

    /// <summary>
    /// The game's progress: the hero slot, heists and encounters.
    /// </summary>
    public class Progress
    {
        public int PlayerHeroSlot;
        public bool PlayerMetEncounter;
        public int HeistCount;
        public int RoomOrder;
    }

    public static readonly RealtimeSession Realtime = new RealtimeSession();
    public static readonly SceneState Scenes = new SceneState();
    public static readonly Master MasterHandler = new Master();
    public static readonly Progress GameState = new Progress();
}
