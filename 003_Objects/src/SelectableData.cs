using UnityEngine;

/// <summary>
/// A selectable the gamepad navigation knows: its object and whether it is selected.
/// </summary>
public class SelectableData
{
    public GameObject selfObject;
    public bool isSelected;
}
