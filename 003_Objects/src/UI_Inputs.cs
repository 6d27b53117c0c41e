using System;
using UnityEngine.InputSystem;

/// <summary>The UI's cancel input (escape, the gamepad's east button): OnCancel is raised when it is pressed.</summary>
public static class UI_Inputs
{
    private static InputAction cancel;
    private static Action onCancel;

    public static event Action OnCancel
    {
        add
        {
            Watch();
            onCancel += value;
        }
        remove => onCancel -= value;
    }

    private static void Watch()
    {
        if (cancel != null)
            return;
        cancel = new InputAction("Cancel", InputActionType.Button, "<Keyboard>/escape");
        cancel.AddBinding("<Gamepad>/buttonEast");
        cancel.performed += _ => onCancel?.Invoke();
        cancel.Enable();
    }
}

/// <summary>The UI's submit input (enter, the gamepad's south button): OnSubmit is raised when it is pressed.</summary>
public static class UI_Actions
{
    private static InputAction submit;
    private static Action onSubmit;

    public static event Action OnSubmit
    {
        add
        {
            Watch();
            onSubmit += value;
        }
        remove => onSubmit -= value;
    }

    private static void Watch()
    {
        if (submit != null)
            return;
        submit = new InputAction("Submit", InputActionType.Button, "<Keyboard>/enter");
        submit.AddBinding("<Gamepad>/buttonSouth");
        submit.performed += _ => onSubmit?.Invoke();
        submit.Enable();
    }
}
