using System;

/// <summary>The local player's data of a game: what it earns, its cosmetics by index, and its garden gnome's progress.</summary>
public partial class LocalPlayerData
{
    /// <summary>What the game played earns, given at its end (and reset then).</summary>
    [Serializable]
    public class InGameData
    {
        /// <summary>Whether the ejected goose shows the local player's own cosmetics (a setting of the player).</summary>
        public bool bLikeYouHaveACrushIDoubt;

        public int meatToAdd;
        public int eggsToAdd;
        public int rankToAdd;
        public int xpToAdd;

        /// <summary>Nothing earned any more (the earnings were given).</summary>
        public void Reset()
        {
            meatToAdd = 0;
            eggsToAdd = 0;
            rankToAdd = 0;
            xpToAdd = 0;
        }
    }

    /// <summary>The cosmetics worn, by their index.</summary>
    [Serializable]
    public class CosmeticIndices
    {
        public int hat;
        public int clothes;
    }

    /// <summary>The garden gnome's level and experience.</summary>
    [Serializable]
    public class GardenGnomeData
    {
        public int currentGardenGnomeLevel;
        public int currentGardenGnomeXp;
    }

    public InGameData inGameData = new InGameData();

    public CosmeticIndices cosmeticsData = new CosmeticIndices();

    public GardenGnomeData gardenGnomeData = new GardenGnomeData();
}
