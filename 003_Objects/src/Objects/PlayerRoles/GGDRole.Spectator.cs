namespace Objects.PlayerRoles
{
    public abstract partial class GGDRole
    {
        /// <summary>Whether the role's holder only watches the game (a spectator).</summary>
        public bool IsSpectator() => Owner != null && Owner.IsSpectator;
    }
}
