using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers;
using Handlers.Maps;

/// <summary>
/// The player on a sabotage map: whether it is in the game, the room it stands in, the locusts'
/// effect on it, the tasks given to it, and the messages sent for its sabotages.
/// </summary>
public partial class NewMain
{
    /// <summary>A sabotage message for the socket server: in game, the sabotage's data, and whether it triggers.</summary>
    public class SocketMessage
    {
        public bool socket_in_game;
        public string socket_data;
        public bool trigger;
    }

    /// <summary>Whether the player is in the game (alive in a running match).</summary>
    public bool inGame => alive && Managers.GameManagers.GameManager.Instance != null && Managers.GameManagers.GameManager.Instance.IsInGame();

    /// <summary>The room the player stands in (null when none).</summary>
    public VirtualRoom virtualRoom => FindObjectsOfType<VirtualRoom>().FirstOrDefault(room => room.Contains(transform.position));

    /// <summary>Whether the locusts' effect shows on the player.</summary>
    public bool LocustEffectActive { get; private set; }

    /// <summary>The tasks given to the player (by task id).</summary>
    public readonly HashSet<string> assignedTasks = new HashSet<string>();

    /// <summary>Sends the message (its event and JSON) as a sabotage's data.</summary>
    public static void SocketEmitMessage(string eventName, string json, bool reliable) => SabotageDataSent?.Invoke(eventName, json);

    /// <summary>Whether the locusts swarm in the player's room.</summary>
    public bool LocusInRoom() => virtualRoom != null && virtualRoom.isLocustRoom && GameHandler.Instance != null && GameHandler.Instance.LocustsActive;

    /// <summary>The locusts' effect shows on the player when it is on and the player stands in one of the rooms.</summary>
    public void SetLocustEffect(bool on, List<VirtualRoom> rooms, bool refresh)
    {
        VirtualRoom room = virtualRoom;
        LocustEffectActive = on && room != null && rooms != null && rooms.Contains(room);
    }

    /// <summary>Sends the support of the sabotage (its two numbers) as the sabotage's data.</summary>
    public void CmdSendSabotageSupportMessage(string sabotage, int first, int second) => SendSabotageDataEvent(sabotage, first + "," + second);

    /// <summary>The task is given to the player, for the duration.</summary>
    public void AddTask(string taskId, float duration, bool sabotageTask, bool hidden)
    {
        assignedTasks.Add(taskId);
        tasksDurations[taskId] = duration;
    }
}
