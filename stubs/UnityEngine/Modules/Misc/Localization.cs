// Stand-in for the Unity Localization package: the locales the project offers, from the setting ENGINE_LOCALES
// (comma-separated codes, default "en"), as its localization settings asset would list them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Localization
{
    public struct LocaleIdentifier
    {
        public LocaleIdentifier(string code) { Code = code; }

        public string Code { get; }
    }

    public class Locale : ScriptableObject
    {
        public LocaleIdentifier Identifier { get; set; }
    }
}

namespace UnityEngine.Localization.Settings
{
    public class LocalesProvider
    {
        public List<Locale> Locales { get; } = new List<Locale>();
    }

    public static class LocalizationSettings
    {
        static LocalesProvider available;

        public static LocalesProvider AvailableLocales
        {
            get
            {
                if (available != null) return available;
                available = new LocalesProvider();
                string codes = Environment.GetEnvironmentVariable("ENGINE_LOCALES");
                foreach (var code in (string.IsNullOrWhiteSpace(codes) ? "en" : codes).Split(',').Select(c => c.Trim()).Where(c => c.Length > 0))
                    available.Locales.Add(new Locale { name = code, Identifier = new LocaleIdentifier(code) });
                return available;
            }
        }
    }
}
