/*
 * Registers a Goose role whose name and spotlight text are localized from RoleType.Esper, at
 * difficulty zero.
 */
using Handlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.PlayerManagers;

namespace Objects.PlayerRoles.Classic;

[RegisterRole(RoleType.Esper)]
public class Esper : Goose
{
    public override string Name => RoleType.Esper.LocalizedRoleName();
    public override string SpotlightText => RoleType.Esper.LocalizedRoleDescription();
    public override int Difficulty => 0;
}
