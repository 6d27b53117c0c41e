namespace Objects
{
    /// <summary>Team of a role, read from its name (Goose, Duck or Dodo roles).</summary>
    public static class RoleHandler
    {
        public static EGameTeam GetTeamForRole(RoleType _role)
        {
            string _name = _role.ToString();
            if (_name.Contains("Dodo")) return EGameTeam.Dodo;
            if (_name.Contains("Duck")) return EGameTeam.Duck;
            if (_name.Contains("Goose")) return EGameTeam.Goose;
            return EGameTeam.NotSet;
        }
    }
}
