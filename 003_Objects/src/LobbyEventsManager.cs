using System.Collections.Generic;

/// <summary>The lobby's special events: which are on, and whether one blacks the map out.</summary>
public static class LobbyEventsManager
{
    /// <summary>One lobby event: its type and whether it turns the lights out.</summary>
    public class LobbyEvent
    {
        public ELobbyEventType type;
        public bool isBlackout;
    }

    private static readonly Dictionary<ELobbyEventType, LobbyEvent> activeEvents = new Dictionary<ELobbyEventType, LobbyEvent>();

    public static void StartEvent(ELobbyEventType type, bool isBlackout) =>
        activeEvents[type] = new LobbyEvent { type = type, isBlackout = isBlackout };

    public static void StopEvent(ELobbyEventType type) => activeEvents.Remove(type);

    /// <summary>The event of the type that is on, or none.</summary>
    public static LobbyEvent GetEventByType(ELobbyEventType type) => activeEvents.TryGetValue(type, out var lobbyEvent) ? lobbyEvent : null;

    public static bool HasLobbyEvent(ELobbyEventType type) => activeEvents.ContainsKey(type);

    public static bool IsBlackoutEventActive(LobbyEvent lobbyEvent) => lobbyEvent != null && lobbyEvent.isBlackout;
}
