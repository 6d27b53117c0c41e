using System.Globalization;

/// <summary>The cosmetics as one line of text ("feather|hat|clothes|eyes|fart|pet|stinger|banner|card"), as events carry them.</summary>
public partial class CosmeticsData
{
    public override string ToString() =>
        string.Join("|", feather.ToString(CultureInfo.InvariantCulture), hat, clothes, eyes, fart, pet, stinger, banner, card);

    /// <summary>The cosmetics of the text ToString makes; empty cosmetics when there is none or it is not one.</summary>
    public CosmeticsData(string text) : this(Empty())
    {
        string[] parts = text?.Split('|');
        if (parts == null || parts.Length != 9 || !int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out int parsedFeather))
            return;
        feather = parsedFeather;
        hat = parts[1];
        clothes = parts[2];
        eyes = parts[3];
        fart = parts[4];
        pet = parts[5];
        stinger = parts[6];
        banner = parts[7];
        card = parts[8];
    }
}
