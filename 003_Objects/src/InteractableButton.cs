using UnityEngine;

/// <summary>A button of a panel with highlight objects, which the panel shows or hides all together.</summary>
public class InteractableButton : MonoBehaviour
{
    /// <summary>The button's highlight objects.</summary>
    [SerializeField] private GameObject[] highlights = new GameObject[0];

    /// <summary>Shows every highlight of the button.</summary>
    public void EnableAllHighlights() => SetHighlights(true);

    /// <summary>Hides every highlight of the button.</summary>
    public void DisableAllHighlights() => SetHighlights(false);

    private void SetHighlights(bool shown)
    {
        foreach (GameObject highlight in highlights)
        {
            if (highlight != null)
                highlight.SetActive(shown);
        }
    }
}
