namespace Objects.PlayerRoles.Classic
{
    public partial class Hitman
    {
        /// <summary>The kills the hitman may still make.</summary>
        private int killCount;
    }
}
