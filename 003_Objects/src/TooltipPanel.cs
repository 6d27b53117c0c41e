using UnityEngine;

/// <summary>
/// Marks a panel that only shows a tooltip: the gamepad cursor selects it but never picks it up.
/// </summary>
public class TooltipPanel : MonoBehaviour {
}
