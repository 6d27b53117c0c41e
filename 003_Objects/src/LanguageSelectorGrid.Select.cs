using System;
using UnityEngine;

/// <summary>
/// Selecting a language's button by its place, and reporting a bad translation.
/// </summary>
public partial class LanguageSelectorGrid
{
    /// <summary>Where bad translations are reported (the language's name is added); none by default.</summary>
    [SerializeField] private string reportTranslationUrl;

    /// <summary>Selects the button of the language at the place given (nothing when there is none).</summary>
    private void selectLanguage(int index)
    {
        if (allSelectables != null && index >= 0 && index < allSelectables.Count)
            SelectObject(allSelectables[index].selectable.gameObject);
    }

    /// <summary>Reports a bad translation of the language: opens the report form for it.</summary>
    public void ReportBadTranslation(string language)
    {
        Debug.Log("Bad translation reported for " + language);
        if (!string.IsNullOrEmpty(reportTranslationUrl))
            Application.OpenURL(reportTranslationUrl + Uri.EscapeDataString(language));
    }
}
