using System.Collections.Generic;
using Handlers.LobbyHandlers;

namespace Objects
{
    public partial class GameSettings
    {
        /// <summary>The avatar cosmetics of the outfit panel's grid, by class. They are objects of the scene, so they are not saved or sent.</summary>
        [Newtonsoft.Json.JsonIgnore, System.NonSerialized]
        public Dictionary<string, List<OutfitUnlockableGridItem>> avatarCosmeticsDict = new Dictionary<string, List<OutfitUnlockableGridItem>>();
    }
}
