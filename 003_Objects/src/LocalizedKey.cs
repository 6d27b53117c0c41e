using I2.Loc;

/// <summary>
/// A text key of the game's translations, with its text in the current language.
/// </summary>
public class LocalizedKey
{
	public readonly string key;

	public LocalizedKey(string _key)
	{
		this.key = _key;
	}

	public string localizedString => LocalizationManager.GetTranslation(this.key);

	public static implicit operator string(LocalizedKey localized) => localized?.localizedString;

	public override string ToString() => this.localizedString;
}
