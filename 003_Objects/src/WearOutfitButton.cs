/// <summary>Gives the player the next character of the costume list.</summary>
public static class WearOutfitButton
{
    /// <summary>The characters given in order: the free ones, and the licensed ones after them.</summary>
    public static readonly string[] FreeCharacters = { "Goose", "Duck", "Dodo" };
    public static readonly string[] LicensedCharacters = { "Swan", "Pigeon", "Vulture" };

    /// <summary>Adds the next character (a free one when unlicensed) to the player's costumes.</summary>
    public static void NextCharacter(bool free)
    {
        string[] characters = free ? FreeCharacters : LicensedCharacters;
        var costumes = PlayerData.Instance.CostumeList;
        costumes.Add(characters[costumes.Count % characters.Length]);
    }
}
