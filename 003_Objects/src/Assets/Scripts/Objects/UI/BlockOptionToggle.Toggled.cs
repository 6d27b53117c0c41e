namespace Assets.Scripts.Objects.UI;

public partial class BlockOptionToggle
{
    /// <summary>The row's toggle is on.</summary>
    public bool isToggled => toggle.isOn;

    /// <summary>Turns the row's toggle on or off without acting on the player.</summary>
    public void SetToggled(bool value) => toggle.SetIsOnWithoutNotify(value);
}
