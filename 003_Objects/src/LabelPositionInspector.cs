using UnityEngine;

/// <summary>
/// Marks a label (a pet's name, a sign) whose drawing order is set by hand: sorting-layer triggers
/// leave its renderer alone and draw its owner in front.
/// </summary>
public class LabelPositionInspector : MonoBehaviour
{
}
