using UnityEngine.InputSystem;

/// <summary>
/// Reads an action's bindings for display.
/// </summary>
public class BindingInfo
{
    /// <summary>The readable name of the action's binding at the index.</summary>
    public string GetActionName(InputActionReference reference, int bindingIndex) => reference.action.GetBindingDisplayString(bindingIndex);
}
