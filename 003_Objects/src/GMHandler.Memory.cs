using System;
using System.Collections.Generic;

public partial class GMHandler
{
    /// <summary>What the game master remembers of the player.</summary>
    public GMMemory Memory = new GMMemory();
}

/// <summary>The game master's memory: its tracker of the player's play.</summary>
[Serializable]
public class GMMemory
{
    public GMTracker Tracker = new GMTracker();
}

/// <summary>Tracks the player's play: whether a common collection was tried, and how often each game event happened.</summary>
[Serializable]
public class GMTracker
{
    public bool HasTriedCommonCollection;

    private readonly Dictionary<GameEventType, int> eventCounts = new Dictionary<GameEventType, int>();

    /// <summary>The game event happened once more.</summary>
    public void GameplayUpdate(GameEventType type) => eventCounts[type] = (eventCounts.TryGetValue(type, out int count) ? count : 0) + 1;
}

/// <summary>The game events the tracker counts.</summary>
public enum GameEventType
{
    CLAW_MACHINE_PRIZE
}
