using System;

/// <summary>
/// The Godzilla map's collisions: whether the monster's colliders still hit, whether the crew
/// won, and the engine that runs the failure when a task fails under the monster.
/// </summary>
public static class CollisionController
{
    /// <summary>Whether the monster's colliders still destroy what they touch.</summary>
    public static bool CollidersEnabled { get; set; } = true;

    /// <summary>Set when the crew has won against the monster.</summary>
    public static bool Winner { get; set; }

    public static CollisionEngine Engine { get; } = new CollisionEngine();
}

/// <summary>Runs the map's failure: raised once per failure started.</summary>
public class CollisionEngine
{
    public event Action OnFailureSequence;

    public bool IsFailing { get; private set; }

    public void StartFailureSequence()
    {
        IsFailing = true;
        OnFailureSequence?.Invoke();
    }
}
