using System;
using System.Linq;

/// <summary>
/// The game's controller: its texts by translation key.
/// </summary>
public class Physics2dGameController : Singleton<Physics2dGameController>
{
    /// <summary>
    /// The texts of the current language.
    /// </summary>
    public class TextLookup
    {
        /// <summary>The key's text, or the key itself when it has none.</summary>
        public string GetText(string key) => Managers.LocalizationManager.Ins.GetEntry(key, key);

        /// <summary>Hands the keys' texts, in order, to done.</summary>
        public void GetText(string[] keys, Action<string[]> done) => done(keys.Select(GetText).ToArray());
    }

    public readonly TextLookup Localization = new TextLookup();
}
