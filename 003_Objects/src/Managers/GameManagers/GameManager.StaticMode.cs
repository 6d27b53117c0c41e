namespace Managers.GameManagers
{
    public partial class GameManager
    {
        /// <summary>The game mode the match is played in (None without a match).</summary>
        public static EGameMode GameMode => Instance != null ? Instance.modeOfPlay : EGameMode.None;
    }
}
