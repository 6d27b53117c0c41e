/// <summary>
/// How a match is networked: the service that carries it.
/// </summary>
public enum NetworkingMode
{
    Local,
    Photon,
    Photon_Steam,
    Steam
}

/// <summary>
/// The platform each networking mode's maps are built for.
/// </summary>
public static class NetworkingModeExtensions
{
    /// <summary>The map target of the mode: local maps for local play, online maps otherwise.</summary>
    public static MapsData.MapTarget GetTarget(this NetworkingMode mode) => mode == NetworkingMode.Local ? MapsData.MapTarget.Local : MapsData.MapTarget.Online;
}
