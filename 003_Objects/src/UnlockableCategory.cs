/// <summary>
/// The rarity groups the unlockable filter panel can show or hide, by index in its selectedCategory.
/// </summary>
public enum UnlockableCategory
{
    commons,
    rares,
    epics,
    legendaries,
    mythics,
    special,
    totters,
    wonders
}
