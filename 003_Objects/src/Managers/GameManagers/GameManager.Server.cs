namespace Managers.GameManagers
{
    public partial class GameManager
    {
        /// <summary>Set while the game's servers are known to be down; purchases and online calls wait.</summary>
        public static bool IsServerDown { get; set; }
    }
}
