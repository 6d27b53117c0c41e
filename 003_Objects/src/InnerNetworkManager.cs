using System;
using GooseGoosePlugin.Engine.AI;

/// <summary>The network's own events about AI entities: tells when one is despawned and why.</summary>
public static class InnerNetworkManager
{
    public static event Action<AIController, EAIStopReason> OnAIDespawn;

    public static void DespawnAI(AIController ai, EAIStopReason reason) => OnAIDespawn?.Invoke(ai, reason);
}
