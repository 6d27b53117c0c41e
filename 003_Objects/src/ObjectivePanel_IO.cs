using Prefabs.UI.Pause_Menu;
using UnityEngine;

/// <summary>The objective panel: the hint of each button, highlighted while it is the move to make.</summary>
public class ObjectivePanel_IO : Singleton<ObjectivePanel_IO>
{
    [SerializeField] private GameObject panel;
    [SerializeField] private Utilities.SerializableDictionary<ObjectivePattern.RadialTypes, GameObject> highlights =
        new Utilities.SerializableDictionary<ObjectivePattern.RadialTypes, GameObject>();

    /// <summary>The panel's object (this object when none is set).</summary>
    public static GameObject Panel => Instance.panel != null ? Instance.panel : Instance.gameObject;

    public void HighlightButton(ObjectivePattern.RadialTypes type) => SetHighlight(type, true);

    public void TurnOffHighlight(ObjectivePattern.RadialTypes type) => SetHighlight(type, false);

    private void SetHighlight(ObjectivePattern.RadialTypes type, bool on)
    {
        if (highlights.dictionary.TryGetValue(type, out GameObject highlight) && highlight != null)
            highlight.SetActive(on);
    }
}
