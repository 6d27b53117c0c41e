using UnityEngine;

/// <summary>
/// The digits shown: the text's digits are put on the ordered letter images, right-aligned;
/// images before the number are hidden.
/// </summary>
public partial class SolnoNia_PixelText
{
	private string shownText = string.Empty;

	public string text
	{
		get => shownText;
		set
		{
			shownText = value ?? string.Empty;
			int offset = orderedLetters.Length - shownText.Length;
			for (int i = 0; i < orderedLetters.Length; i++)
			{
				int index = i - offset;
				bool isDigit = index >= 0 && index < shownText.Length && char.IsDigit(shownText[index]);
				orderedLetters[i].enabled = isDigit && letters.TryGetValue((PixelLetter)(shownText[index] - '0'), out Sprite sprite) && (orderedLetters[i].sprite = sprite) != null;
			}
		}
	}
}
