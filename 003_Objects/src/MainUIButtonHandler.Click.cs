using UnityEngine.UI;

public partial class MainUIButtonHandler
{
    /// <summary>The button's click event.</summary>
    public Button.ButtonClickedEvent onClick => Button.onClick;
}

public partial class MainUIButtonHandler
{
    /// <summary>The button this handler drives.</summary>
    public Button GetButton() => Button;
}
