/// <summary>The level's texts in the player's language.</summary>
public static class ELevelTextsExtensions
{
	/// <summary>The text's translation, looked up by the text's name.</summary>
	public static string ToText(this ELevelTexts _text)
	{
		return Localization.Get(_text.ToString());
	}
}
