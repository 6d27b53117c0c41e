/// <summary>The button for the gamepad (whether it can be selected with one), its label overridden, and its localization key.</summary>
public partial class ModularUIButtonHandler
{
    /// <summary>Whether the gamepad can select the button.</summary>
    public bool gamepadSelectable
    {
        get => selectable;
        set => selectable = value;
    }

    /// <summary>The key the button's label is translated from.</summary>
    public string LocalizeKey
    {
        get => buttonTextLabel.localizedKey;
        set => buttonTextLabel.localizedKey = value;
    }

    public void SetAvailableGamepadButton(bool available) => gamepadSelectable = available;

    /// <summary>The label shows the text given instead of its own.</summary>
    public void OverrideLabelObj(string label) => Text = label;
}
