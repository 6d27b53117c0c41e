using UnityEngine.InputSystem;

public partial class ControllerBindShower
{
    /// <summary>The action shown; setting it shows the new action's bind.</summary>
    public InputActionReference ActionReference
    {
        get => inputActionReference;
        set => Initialize(value);
    }
}
