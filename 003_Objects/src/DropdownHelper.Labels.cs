using System.Collections.Generic;
using TMPro;

/// <summary>
/// The dropdown's options as plain texts: filled, added to and picked by their text.
/// </summary>
public partial class DropdownHelper
{
    /// <summary>The label showing the option picked.</summary>
    public TMP_Text DropText => labelText != null ? labelText : GetDropdown()?.captionText;

    /// <summary>Makes the texts the dropdown's options.</summary>
    public void PopulateOptions(List<string> options)
    {
        var dropdown = GetDropdown();
        if (dropdown == null) return;
        dropdown.ClearOptions();
        dropdown.AddOptions(options);
        dropdown.RefreshShownValue();
    }

    public void AddOption(string option)
    {
        var dropdown = GetDropdown();
        if (dropdown == null) return;
        dropdown.options.Add(new TMP_Dropdown.OptionData(option));
        dropdown.RefreshShownValue();
    }

    /// <summary>Picks the option with the text; the label shows the text even when no option has it.</summary>
    public void SelectOption(string option)
    {
        var dropdown = GetDropdown();
        if (dropdown != null)
        {
            int index = dropdown.options.FindIndex(o => o.text == option);
            if (index >= 0)
                dropdown.SetValueWithoutNotify(index);
        }
        if (DropText != null)
            DropText.text = option;
    }
}
