using UnityEngine;

/// <summary>The information panel: its pages by kind, the page shown and the info button selected.</summary>
public class GeneralInformationHandler : MonoBehaviour
{
    /// <summary>The kinds of information.</summary>
    public enum Types
    {
        General,
        Jobs
    }

    [SerializeField] private GameObject panel;

    /// <summary>The page shown.</summary>
    public int PageNumber;

    /// <summary>The kind shown.</summary>
    public Types CurrentType { get; private set; }

    /// <summary>The info button selected: its kind and its index.</summary>
    public int SelectedInfoType { get; private set; } = -1;
    public int SelectedInfoIndex { get; private set; } = -1;

    /// <summary>Opens the panel on the kind, at its first page.</summary>
    public void OpenInformationPanel(Types type)
    {
        CurrentType = type;
        PageNumber = 0;
        (panel != null ? panel : gameObject).SetActive(true);
    }

    /// <summary>Selects the info button of the kind at the index.</summary>
    public void SelectInfoButton(int type, int index)
    {
        SelectedInfoType = type;
        SelectedInfoIndex = index;
    }
}
