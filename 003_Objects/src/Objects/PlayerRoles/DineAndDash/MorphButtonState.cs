/*
 * Morph button states for this role, numbered 0 to 7 from Sample through SEARCHING.
 */
namespace Objects.PlayerRoles.DineAndDash;

public enum MorphButtonState
{
    Sample,
    Morph,
    Morphed,
    CoolingDown,
    NoSample,
    HasSample,
    READY,
    SEARCHING
}
