using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Plain serializable pair of integers, edited in the Inspector of its owner.
/// </summary>
[System.Serializable]
public class JoystickSliderHelper {
    public int mode;
    public int index;
}
