using System.Collections.Generic;
using UnityEngine;

/// <summary>Loads the game's sprites from Resources/Sprites by name, keeping each one once loaded.</summary>
public class ResourcesLoader
{
    public static readonly ResourcesLoader instance = new ResourcesLoader();

    private readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

    /// <summary>The sprite of that name (null when Resources holds none).</summary>
    public Sprite FetchSprite(string name)
    {
        if (!sprites.TryGetValue(name, out Sprite sprite) || sprite == null)
            sprites[name] = sprite = Resources.Load<Sprite>("Sprites/" + name);
        return sprite;
    }
}
