/// <summary>The hat as a number, and the hat chosen for the night (the one assigned and the one given).</summary>
public partial class CosmeticsData
{
    /// <summary>The night's hat choice: the hat assigned, and the one given.</summary>
    public (string, string) HatNightChoice;

    /// <summary>The hat's id as a number (0 for a hat with no number).</summary>
    public int HatID => int.TryParse(hat, out int id) ? id : 0;
}
