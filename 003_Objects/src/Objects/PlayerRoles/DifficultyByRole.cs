namespace Objects.PlayerRoles
{
    /// <summary>
    /// The side a role plays for.
    /// </summary>
    public enum FactionByRole
    {
        Crew,
        Killer,
        Neutral
    }

    /// <summary>
    /// How hard each role is to play (0 easiest).
    /// </summary>
    public static class DifficultyByRole
    {
        public const int Hawk = 3;
        public const int Hitman = 2;
        public const int Identity_Thief = 3;
        public const int Invisibility = 2;
        public const int Lobbyist = 2;
    }
}
