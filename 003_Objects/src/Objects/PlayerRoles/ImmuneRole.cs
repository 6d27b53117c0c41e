namespace Objects.PlayerRoles
{
    /// <summary>
    /// A role the sheriff can't shoot.
    /// </summary>
    public interface ImmuneRole
    {
    }
}
