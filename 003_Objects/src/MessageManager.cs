using System.Collections.Generic;

/// <summary>A message the game shows, and the game states a message belongs to.</summary>
public class Message
{
    public enum GameState
    {
        DeathStinger
    }
}

/// <summary>Which game states' messages are showing.</summary>
public static class MessageManager
{
    private static readonly HashSet<Message.GameState> activeStates = new HashSet<Message.GameState>();

    /// <summary>Marks the state's message as showing or not.</summary>
    public static void ChangeMessageState(Message.GameState state, bool active)
    {
        if (active)
            activeStates.Add(state);
        else
            activeStates.Remove(state);
    }

    public static bool IsMessageActive(Message.GameState state) => activeStates.Contains(state);
}
