namespace Objects.PlayerRoles.Classic;

public enum MorphButtonState
{
    /// <summary>
    /// Sample is 0, so it is the default for fields of this type that are never set.
    /// </summary>
    Sample,
    Morph,
    Morphed,
    CoolingDown,
    NoSample,
    HasSample,
    READY,
    SEARCHING,
    /// <summary>The hide-and-seek morph: ready (its cooldown over), or not.</summary>
    Ready = READY,
    Notready
}
