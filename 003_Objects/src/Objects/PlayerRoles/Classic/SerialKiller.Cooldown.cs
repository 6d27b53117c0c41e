namespace Objects.PlayerRoles.Classic
{
    public partial class SerialKiller
    {
        /// <summary>The serial killer's kill cooldown this round, in seconds.</summary>
        private int Cooldown => cooldown;
    }
}
