using Handlers.GameHandlers.VentHandlers;

namespace Objects.PlayerRoles
{
    /// <summary>
    /// The role's hooks for its player entering and leaving a vent.
    /// </summary>
    public abstract partial class GGDRole
    {
        public virtual void OnEnterVent(VentHandler vent, bool setCooldown = true) { }
        public virtual void OnExitVent(VentHandler vent, bool setCooldown = true) { }
    }
}
