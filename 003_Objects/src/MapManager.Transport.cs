using System.Linq;
using Handlers.GameHandlers;
using Objects.Shared;

/// <summary>
/// The vents of a map.
/// </summary>
public class VentsObject
{
    public Vent[] Vents = new Vent[0];
}

public abstract partial class MapManager
{
    private VentsObject ventsObject;

    /// <summary>The map's vents (numbered in order).</summary>
    public VentsObject VentsObject => ventsObject ??= new VentsObject();

    private ColoredTransportationTask coloredTransportationTask;

    /// <summary>The map's coloured transportation task (found on the map); null on maps without one.</summary>
    public ColoredTransportationTask ColoredTransportationTask =>
        coloredTransportationTask != null ? coloredTransportationTask : coloredTransportationTask = FindObjectOfType<ColoredTransportationTask>();
}
