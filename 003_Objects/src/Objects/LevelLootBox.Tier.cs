using UnityEngine;

namespace Objects
{
    public partial class LevelLootBox
    {
        /// <summary>Shows the box in the colour of another tier (its top and bottom fills).</summary>
        public void OverrideLootboxTier(Color tierColor)
        {
            if (TopColour != null)
                TopColour.color = tierColor;
            if (BottomColour != null)
                BottomColour.color = tierColor;
        }
    }
}
