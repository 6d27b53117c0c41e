using System;
using I2.Loc;

/// <summary>
/// A text set in the inspector as a localisation key, with the text shown when the key is empty.
/// </summary>
[Serializable]
public partial class TranslationItem
{
    public string key;
    public string fallbackValue;

    /// <summary>The key's translation, or the fallback when there is no key.</summary>
    public string text => string.IsNullOrEmpty(key) ? fallbackValue : LocalizationManager.GetTranslation(key);

    /// <summary>The same text, under the name the offers' banner overrides read.</summary>
    public string content => text;
}
