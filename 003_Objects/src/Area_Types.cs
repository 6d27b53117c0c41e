/// <summary>
/// The values of Area_Types that Survivalist.cs name (None: the player is in none of them).
/// </summary>
public enum Area_Types
{
    None,
    Flower_Bed,
    Trellis,
    Bench
}
