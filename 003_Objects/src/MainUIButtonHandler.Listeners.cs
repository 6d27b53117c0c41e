using UnityEngine.Events;

public partial class MainUIButtonHandler
{
    public void ResetOnClickedListeners() => onClick.RemoveAllListeners();

    public void AddOnClickedListener(UnityAction action) => onClick.AddListener(action);

    /// <summary>Makes the button usable or not; with refresh, it is redrawn at once.</summary>
    public void SetInteractable(bool value, bool refresh)
    {
        interactable = value;
        if (refresh)
            UpdateButton();
    }
}
