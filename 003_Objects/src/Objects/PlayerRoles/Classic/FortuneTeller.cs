/*
 * A goose variant that changes only the name, spotlight text and difficulty (0). Every other
 * member comes from Goose.
 */
using Managers.PlayerManagers;
using UnityEngine;

namespace Objects.PlayerRoles.Classic;

[UnityEngine.Scripting.Preserve]
[Managers.PlayerManagers.RegisterRole(RoleType.FortuneTeller)]
public class FortuneTeller : Goose
{
    public override string Name => General.Phrases.Role_FortuneTeller;
    
    public override string SpotlightText => General.Phrases.Role_FortuneTeller_Spotlight;

    public override int Difficulty => 0;
}
