using System;
using UnityEngine;

/// <summary>
/// Selecting a language's button by the language's id, and reporting a bad translation.
/// </summary>
public partial class LanguageSelectorGrid
{
    /// <summary>Where bad translations are reported (the language's name is added); none by default.</summary>
    [SerializeField] private string reportTranslationUrl;

    /// <summary>Selects the button of the language with the id given (its ID; nothing when the grid has none).</summary>
    private void selectLanguage(int id)
    {
        Velnodex.Translation.LanguageObject language = Array.Find(Localizer.LanguageObjects, l => l.ID == id);
        if (allSelectables == null || language == null)
            return;
        foreach (LanguageButton button in allSelectables)
            if (button.languageISO == language.languageISO)
            {
                SelectObject(button.selectable.gameObject);
                return;
            }
    }

    /// <summary>Reports a bad translation of the language: opens the report form for it.</summary>
    public void ReportBadTranslation(string language)
    {
        Debug.Log("Bad translation reported for " + language);
        if (!string.IsNullOrEmpty(reportTranslationUrl))
            Application.OpenURL(reportTranslationUrl + Uri.EscapeDataString(language));
    }
}
