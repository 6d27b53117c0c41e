using UnityEngine;

/// <summary>
/// A cell of a virtualized scroll view: an item shown in the view, under its parent row.
/// </summary>
public class VirtualizedCell : MonoBehaviour
{
    public Transform parent => transform.parent;

    public static implicit operator GameObject(VirtualizedCell cell) => cell != null ? cell.gameObject : null;
}
