using UnityEngine;

/// <summary>
/// An object the gamepad's cursor hovers: the place the cursor tests it at.
/// </summary>
public class Hover : MonoBehaviour
{
    public Vector3 gamepadTestPosition;
}
