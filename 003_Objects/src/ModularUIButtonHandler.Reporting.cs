public partial class ModularUIButtonHandler
{
    /// <summary>Makes the button clickable or not (an inactive button is shown faded).</summary>
    public void SetButtonInteractable(bool value) => SetInteractable(value);
}
