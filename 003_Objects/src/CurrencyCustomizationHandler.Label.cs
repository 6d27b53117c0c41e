using TMPro;
using UnityEngine;

public partial class CurrencyCustomizationHandler
{
    /// <summary>The labels of the handler's buttons, by index.</summary>
    [SerializeField] private TMP_Text[] buttonLabels = new TMP_Text[0];

    public void SetButtonLabel(int index, string label)
    {
        if (index >= 0 && index < buttonLabels.Length && buttonLabels[index] != null)
            buttonLabels[index].text = label;
    }
}
