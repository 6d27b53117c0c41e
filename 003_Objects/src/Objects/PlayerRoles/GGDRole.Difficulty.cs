namespace Objects.PlayerRoles
{
    public abstract partial class GGDRole
    {
        /// <summary>The difficulty the player picked for playing this role.</summary>
        public GGD_PLATFORM_DIFFICULTY DifficultyChosen { get; set; } = GGD_PLATFORM_DIFFICULTY.NORMAL;
    }
}
