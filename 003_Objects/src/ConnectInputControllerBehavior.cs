using UnityEngine;

/// <summary>Added to the input manager once a controller is connected: the input switches to the gamepad.</summary>
public class ConnectInputControllerBehavior : MonoBehaviour
{
    private void OnEnable()
    {
        InputManager input = GetComponent<InputManager>();
        if (input != null)
            input.Controller_Is_Mouse = false;
    }
}
