using Handlers.GameHandlers;

public abstract partial class MapManager
{
    private ColoredTransportationTask coloredTransportationTask;

    /// <summary>The map's coloured transportation task (found on the map); null on maps without one.</summary>
    public ColoredTransportationTask ColoredTransportationTask =>
        coloredTransportationTask != null ? coloredTransportationTask : coloredTransportationTask = FindObjectOfType<ColoredTransportationTask>();
}
