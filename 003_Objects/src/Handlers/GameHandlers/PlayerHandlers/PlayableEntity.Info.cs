using Objects;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public abstract partial class PlayableEntity
    {
        private readonly PlayerExtraInfo extraInfo = new PlayerExtraInfo();

        /// <summary>What the other players are told of the entity besides its role and looks.</summary>
        public PlayerExtraInfo GetExtraInfo() => extraInfo;

        /// <summary>The entity's info as it stands now, with its extras.</summary>
        public PlayableEntityInfo GetPlayerInfo()
        {
            PlayableEntityInfo info = playerInfo;
            info.extraInfo = extraInfo;
            return info;
        }
    }
}
