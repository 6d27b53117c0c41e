/// <summary>The live event the game runs now (such as the lunar new year event), which some panels dress for.</summary>
public static class EventDetails
{
    public enum EventType
    {
        None,
        January2025_LunarNewYear
    }

    /// <summary>The event running now; None outside events.</summary>
    public static EventType eventType { get; private set; } = EventType.None;

    /// <summary>Starts (or, with None, ends) the live event.</summary>
    public static void SetEvent(EventType type) => eventType = type;
}
