/*
 * Investigation outcomes for a player; None is an alias of NotInvestigated, so both equal 0.
 */
namespace Objects.PlayerRoles.Classic;

public enum InvestigatedState
{
    NotInvestigated,
    InvestigatedWhileMorphed,
    Investigated,
    PoliceCrewmate,
    PoliceImpostor,
    None = NotInvestigated
}
