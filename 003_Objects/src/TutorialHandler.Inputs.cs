public partial class TutorialHandler
{
    /// <summary>Lets the menu's inputs be used or not, keeping what is selected as it is.</summary>
    private void ToggleInputsWithoutDeselect(bool enable)
    {
        backButton.interactable = enable;
        searchInput.interactable = enable;
        if (filterButton != null) filterButton.SetInteractable(enable);
        if (sortSettingHandler != null) sortSettingHandler.SetInteractable(enable);
    }
}
