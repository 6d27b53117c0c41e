using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The cosmetics drawn from textures (hats, eyes, clothes): each texture's sprite and its draw scale,
/// made from Resources/Cosmetics/Textures/&lt;name&gt; once.
/// </summary>
public class Cosmeticsv2a
{
	private static readonly Cosmeticsv2a instance = new Cosmeticsv2a();

	private readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

	public static Cosmeticsv2a S() => instance;

	/// <summary>The texture's sprite, drawn at scale 1; false when there is no such texture.</summary>
	public bool TryGetHatCosmeticV2(string textureName, out Sprite sprite, out float scale)
	{
		scale = 1f;
		if (!this.sprites.TryGetValue(textureName, out sprite))
		{
			Texture2D texture = Resources.Load<Texture2D>("Cosmetics/Textures/" + textureName);
			sprite = texture != null ? Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f)) : null;
			this.sprites[textureName] = sprite;
		}
		return sprite != null;
	}
}
