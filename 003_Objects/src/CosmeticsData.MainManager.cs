using Managers;

public partial class CosmeticsData
{
    /// <summary>
    /// The main manager's temporary cosmetics, with the empty marker of each slot it hasn't set ("NULL").
    /// </summary>
    public CosmeticsData(MainManager manager)
        : this(CST_EMPTY_FEATHER,
            manager.tempHat is null or "NULL" ? CST_EMPTY_HATS : manager.tempHat,
            manager.tempClothes is null or "NULL" ? CST_EMPTY_CLOTHES : manager.tempClothes,
            manager.tempEyes is null or "NULL" ? CST_EMPTY_EYES : manager.tempEyes,
            manager.tempFart is null or "NULL" ? CST_EMPTY_FARTS : manager.tempFart,
            manager.tempPet is null or "NULL" ? CST_EMPTY_PETS : manager.tempPet,
            manager.tempStinger is null or "NULL" ? CST_EMPTY_STINGERS : manager.tempStinger,
            manager.tempBanner is null or "NULL" ? CST_EMPTY_BANNERS : manager.tempBanner,
            manager.tempCard is null or "NULL" ? CST_EMPTY_CARDS : manager.tempCard)
    {
    }
}
