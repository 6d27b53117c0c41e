using UnityEngine.Scripting;

namespace Objects.PlayerRoles.FowlPlayRole
{
    /// <summary>
    /// Base of the Fowl Play mode's roles.
    /// </summary>
    [Preserve]
    public abstract class FowlPlayRole : GGDRole
    {
    }
}
