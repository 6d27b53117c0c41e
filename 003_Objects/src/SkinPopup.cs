using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The skins players dress in, each part's sprites by name, read from Resources/Skins/&lt;Part&gt;.
/// </summary>
public class SkinPopup
{
	public static SkinPopup ins { get; } = new SkinPopup();

	public readonly SortedList<string, Sprite> bodies = Load("Bodies");

	public readonly SortedList<string, Sprite> hats = Load("Hats");

	public readonly SortedList<string, Sprite> clothes = Load("Clothes");

	public readonly SortedList<string, Sprite> eyes = Load("Eyes");

	private static SortedList<string, Sprite> Load(string part)
	{
		var sprites = new SortedList<string, Sprite>();
		foreach (Sprite sprite in Resources.LoadAll<Sprite>("Skins/" + part))
		{
			sprites[sprite.name] = sprite;
		}
		return sprites;
	}
}
