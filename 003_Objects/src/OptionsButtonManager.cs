using UnityEngine;
using UnityEngine.UI;

/// <summary>An options toggle that shows a saved option (a player pref of its key, 1 on).</summary>
public class OptionsButtonManager : MonoBehaviour
{
    [SerializeField] private Toggle toggle;
    [SerializeField] private string optionKey;

    /// <summary>The toggle goes back to the saved option's value.</summary>
    public void ResetToggleToOptionValue()
    {
        if (toggle == null || string.IsNullOrEmpty(optionKey)) return;
        toggle.isOn = PlayerPrefs.GetInt(optionKey, 0) == 1;
    }
}
