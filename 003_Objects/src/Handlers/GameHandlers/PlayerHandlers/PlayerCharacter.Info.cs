using Objects;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class PlayerCharacter
    {
        /// <summary>The identity and looks of the player the body belongs to.</summary>
        public PlayableEntityInfo GetCharacterInfo => GetComponentInParent<PlayableEntity>()?.playerInfo;
    }
}
