namespace Handlers.GameHandlers
{
    public partial class RoundHandler
    {
        /// <summary>The running round's handler.</summary>
        public static RoundHandler Instance => instance;

        /// <summary>Where the local player is: its room's name.</summary>
        public string myLocation => PlayerHandlers.PlayableEntity.Instance != null ? PlayerHandlers.PlayableEntity.Instance.RoomName : null;

        /// <summary>Whether the round is a special game (no room, so every entity is fair game).</summary>
        public bool IsSpecialGame() => isInNoRoomScene;
    }
}
