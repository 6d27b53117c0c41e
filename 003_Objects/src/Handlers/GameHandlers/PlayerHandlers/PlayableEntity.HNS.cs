namespace Handlers.GameHandlers.PlayerHandlers
{
    public abstract partial class PlayableEntity
    {
        /// <summary>The entity's player in the hide-and-seek match; its state is set while it is alive.</summary>
        public Objects.PlayerRoles.HootAndSeek.Player GetOwner() => new Objects.PlayerRoles.HootAndSeek.Player
        {
            State = IsAlive ? new Objects.PlayerRoles.HootAndSeek.Player.PlayerState { IsAlive = true } : null
        };
    }

    public partial class PlayerController
    {
        /// <summary>The player's network id (its view's).</summary>
        public int NetworkId => PlayerNetworkId;
    }
}
