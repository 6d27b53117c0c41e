using System;

/// <summary>
/// The NPC as the NPC events carry it: where it spawns and walks, what it says (its message, the
/// options offered to the player, its feedback), and the state of its chat.
/// </summary>
public partial class NPC
{
    /// <summary>The object the NPC spawns at (by name); empty for the origin.</summary>
    public string SpawnPointName;

    /// <summary>The objects the NPC walks past (names, comma-separated).</summary>
    public string Path;

    public string Message;
    public string[] Options;
    public string Feedback;
    public ENPCChatState State = ENPCChatState.READY;
}

/// <summary>The NPCs of a map, as JSON brings them.</summary>
[Serializable]
public class NPCModel
{
    public NPC[] npc = new NPC[0];
}

/// <summary>The quality-of-life (testing) options: how many extra NPCs a stress test spawns.</summary>
public class QolOptions
{
    public static QolOptions i { get; } = new QolOptions();

    public int StressTestingNPC;
}

/// <summary>The game's items, and the NPCs that can be made at random.</summary>
public static class ItemDatabase
{
    private static readonly string[] NpcNames = { "Gus", "Mabel", "Otis", "Pearl", "Rufus", "Wren" };

    /// <summary>A new NPC with a name picked at random.</summary>
    public static NPC GetRandomNPCData()
    {
        string name = NpcNames[UnityEngine.Random.Range(0, NpcNames.Length)];
        return new NPC { id = Guid.NewGuid().ToString(), name = name, canSpawn = true };
    }
}
