using System;
using System.Collections.Generic;

namespace Handlers.LobbyHandlers
{
    /// <summary>The cosmetics of one class of the preset (its artifacts).</summary>
    [Serializable]
    public class OutfitClassLoadout
    {
        public List<Objects.UnlockableInfo> unlockables = new List<Objects.UnlockableInfo>();
    }

    /// <summary>The preset's cosmetics by class, and the gender and rank of its character.</summary>
    public partial class OutfitPreset
    {
        public OutfitClassLoadout assault = new OutfitClassLoadout();
        public OutfitClassLoadout sniper = new OutfitClassLoadout();
        public OutfitClassLoadout combat = new OutfitClassLoadout();
        public OutfitClassLoadout medic = new OutfitClassLoadout();
        public OutfitClassLoadout engineer = new OutfitClassLoadout();
        public OutfitClassLoadout stealth = new OutfitClassLoadout();
        public OutfitClassLoadout scout = new OutfitClassLoadout();

        public int gender;

        /// <summary>The rank (matchmaking rating) the preset's character is shown at.</summary>
        public int mmr;
    }
}
