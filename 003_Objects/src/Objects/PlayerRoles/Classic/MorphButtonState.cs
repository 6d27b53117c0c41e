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
    SEARCHING
}
