/// <summary>
/// The lobby's serialized values (regions and filters are kept as numbers) as the text the
/// filters use: the index's region, or the number itself beyond them.
/// </summary>
public static class EnumTypes
{
    public static readonly string[] Regions = { "eu", "us", "usw", "asia", "jp", "au", "sa", "kr", "in" };

    public static string SerializedValueToString(int value) =>
        value >= 0 && value < Regions.Length ? Regions[value] : value.ToString();
}
