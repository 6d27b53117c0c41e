using Handlers.GameHandlers.PlayerHandlers;
using Utilities;

namespace Objects.PlayerRoles.Classic
{
    public partial class Clown
    {
        /// <summary>The size of the clown's shoes (halved and doubled by its prank).</summary>
        private float shoeSize = 1f;

        /// <summary>The cosmetics of the player the clown plays as (its holder's).</summary>
        private PlayerCosmeticsHandler RepresentingPlayer => Owner != null ? Owner.GetOrAddComponent<PlayerCosmeticsHandler>() : this.GetOrAddComponent<PlayerCosmeticsHandler>();

        /// <summary>The clown's name as the room's language writes it.</summary>
        private string GetTranslationName() => Name;
    }
}
