using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The evidence panels' use of the helper: whether it drives the sprite game, the evidence items it moves
/// between, and the one selected.
/// </summary>
public partial class GamepadTaskHelper
{
    /// <summary>Set when the helper is set up for the sprite game.</summary>
    public bool spriteGame;

    /// <summary>Set when the panel is an investigation.</summary>
    public bool isInvestigation;

    /// <summary>The items the gamepad moves between.</summary>
    public List<RectTransform> subItems = new List<RectTransform>();

    /// <summary>The item selected now.</summary>
    public RectTransform selectedSubItem;

    /// <summary>True while the player plays the panel with a gamepad.</summary>
    public bool gamepadEnabled => CurrentlyUsingGamepad();

    public void RemoveSubItem(RectTransform item)
    {
        subItems.Remove(item);
        if (selectedSubItem == item)
            selectedSubItem = subItems.Count > 0 ? subItems[0] : null;
    }

    public void SelectSubItem(RectTransform item) => selectedSubItem = item;
}
