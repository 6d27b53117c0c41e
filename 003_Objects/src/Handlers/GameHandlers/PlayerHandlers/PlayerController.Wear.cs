using ExitGames.Client.Photon;
using Managers;
using Newtonsoft.Json;
using Objects;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class PlayerController
    {
        /// <summary>
        /// The player wears the cosmetics its owner's properties hold ("Cosmetics", which the owner's customization sets);
        /// properties without them leave the player as it is.
        /// </summary>
        public void WearCosmetics(Hashtable properties, bool isInit)
        {
            if (properties?[PlayerCustomProperties.CosmeticsKey] is string cosmetics)
                MainManager.I.OnCosmeticsUpdate(this, JsonConvert.DeserializeObject<CosmeticsData>(cosmetics), isInit, true);
        }
    }
}
