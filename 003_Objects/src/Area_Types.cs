/// <summary>
/// The values of Area_Types that Survivalist.cs name.
/// </summary>
public enum Area_Types
{
    Flower_Bed,
    Trellis,
    Bench
}
