namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class PlayerCharacter
    {
        /// <summary>The body as it is shown; null when it has no visual.</summary>
        public PlayerVisual visual => GetComponentInChildren<PlayerVisual>(true);

        /// <summary>The kind of character the body is.</summary>
        public ECharacterType type;

        /// <summary>The carnival tickets the character holds.</summary>
        public byte tickets;
    }
}
