/// <summary>Where a piece of clothing is worn.</summary>
public enum EClothSlot
{
    None,
    Hat,
    Body,
    Face
}
