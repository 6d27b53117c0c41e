using Managers;
using TMPro;
using UnityEngine;

/// <summary>
/// Shows a translation key's entry (or the fallback) on every text of the button.
/// </summary>
public class LocalizeButton : MonoBehaviour
{
    public void UpdateTextSettings(string key, string fallback)
    {
        string value = LocalizationManager.Ins.GetEntry(key, fallback);
        foreach (TextMeshProUGUI label in GetComponentsInChildren<TextMeshProUGUI>(true))
            label.text = value;
    }
}
