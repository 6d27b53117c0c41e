using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scroll view that keeps cells only for the items in view: the items it shows, and its cells by
/// item index.
/// </summary>
public class VirtualizedScrollView : MonoBehaviour
{
    public List<Object> items = new List<Object>();
    private readonly Dictionary<int, VirtualizedCell> cells = new Dictionary<int, VirtualizedCell>();

    public List<Object> getList() => items;

    /// <summary>The cells shown, by item index: the view's children that are cells.</summary>
    public Dictionary<int, VirtualizedCell> getCells()
    {
        cells.Clear();
        VirtualizedCell[] shown = GetComponentsInChildren<VirtualizedCell>();
        for (int i = 0; i < shown.Length; i++) cells[i] = shown[i];
        return cells;
    }
}
