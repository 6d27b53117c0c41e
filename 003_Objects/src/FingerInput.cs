using UnityEngine;

/// <summary>A touch on the screen: set while a finger is down.</summary>
public class FingerInput : MonoBehaviour
{
    /// <summary>Whether a finger touches the screen.</summary>
    public bool activationTouch => Input.touchCount > 0;
}
