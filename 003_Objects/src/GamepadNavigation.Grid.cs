using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On a panel, GamepadNavigation links a grid of items for the gamepad: each item to its
/// neighbours in its row and column, the top row to the control above and the bottom row to the
/// control below.
/// </summary>
public partial class GamepadNavigation : MonoBehaviour
{
    private readonly List<Selectable> grid = new List<Selectable>();
    private int columnCount = 1;

    /// <summary>Links the items as a grid of the given columns, and selects the first item.</summary>
    public void Initialize(List<GameObject> items, GameObject firstItem, int rows, float columns)
    {
        grid.Clear();
        foreach (GameObject item in items)
            if (item != null && item.TryGetComponent(out Selectable selectable)) grid.Add(selectable);
        columnCount = Mathf.Max(1, Mathf.CeilToInt(columns));
        for (int i = 0; i < grid.Count; i++)
        {
            Navigation navigation = new Navigation { mode = Navigation.Mode.Explicit };
            if (i % columnCount > 0) navigation.selectOnLeft = grid[i - 1];
            if (i % columnCount < columnCount - 1 && i + 1 < grid.Count) navigation.selectOnRight = grid[i + 1];
            if (i - columnCount >= 0) navigation.selectOnUp = grid[i - columnCount];
            if (i + columnCount < grid.Count) navigation.selectOnDown = grid[i + columnCount];
            grid[i].navigation = navigation;
        }
        if (firstItem != null && UnityEngine.EventSystems.EventSystem.current != null)
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(firstItem);
    }

    /// <summary>The top row leads up to the control.</summary>
    public void AddAbove(Selectable above)
    {
        for (int i = 0; i < grid.Count && i < columnCount; i++) Link(grid[i], up: above);
    }

    /// <summary>The bottom row leads down to the control.</summary>
    public void AddBelow(Selectable below)
    {
        for (int i = grid.Count - 1; i >= 0 && i >= grid.Count - columnCount; i--) Link(grid[i], down: below);
    }

    private static void Link(Selectable item, Selectable up = null, Selectable down = null)
    {
        Navigation navigation = item.navigation;
        if (up != null) navigation.selectOnUp = up;
        if (down != null) navigation.selectOnDown = down;
        item.navigation = navigation;
    }
}
