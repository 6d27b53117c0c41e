/*
 * Pairs a drop target with the highlight shown for it.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class JoystickDropHelper {
    [Header("Drop Highlight")]
    public Image highlight;
    public bool highlightImage;
    [Header("Drop Target")]
    public GameObject dropTarget;
}
