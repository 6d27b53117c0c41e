using UnityEngine;

public partial class ResourceManager
{
    public const string SpritesPath = "Sprites/";

    /// <summary>The sprite of that name from the resources; null when there is none.</summary>
    public Sprite GetSprite(string spriteName) => Resources.Load<Sprite>(SpritesPath + spriteName);

    /// <summary>The object the game's resources hang under (the manager's own).</summary>
    public GameObject MainObject() => gameObject;
}
