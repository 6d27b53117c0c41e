using UnityEngine;

/// <summary>
/// Points at the anchor an item dropped on this object goes to.
/// </summary>
public class ObjectAnchor : MonoBehaviour
{
    public RectTransform anchor;
}
