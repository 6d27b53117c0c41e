namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class PlayerController
    {
        /// <summary>Whether the player's role has been decided (it has one).</summary>
        public bool isRoleDecided => PlayerRole != null;
    }
}
