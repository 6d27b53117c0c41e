namespace InvasionOfMutantDucks_IO
{
    /// <summary>
    /// The values one run of the game shares between its agents: whether it is played online, and
    /// the player's inventory for the run.
    /// </summary>
    public class IOMD_IO_ValueHolder
    {
        private static IOMD_IO_ValueHolder inst;

        public static IOMD_IO_ValueHolder Inst => inst ??= new IOMD_IO_ValueHolder();

        /// <summary>Set when the run is played in an online room; agents then sync through Photon.</summary>
        public bool IsMultiplayer { get; set; }

        public IOMD_IO_PlayerInventory PlayerInventoryLoaded { get; } = new IOMD_IO_PlayerInventory();
    }

    /// <summary>The player's run inventory: the score multiplier that hits build up.</summary>
    public class IOMD_IO_PlayerInventory
    {
        public int ScoreTimeMultiplier { get; private set; } = 1;

        public void CP_AddScoreTimeMultiplier(int _amount) => ScoreTimeMultiplier += _amount;
    }
}
