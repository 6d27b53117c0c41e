namespace Objects.PlayerRoles.Classic
{
    public partial class Assassin
    {
        /// <summary>Gives the assassin one more shot.</summary>
        public void IncrementShotCount() => shotsRemaining++;
    }
}
