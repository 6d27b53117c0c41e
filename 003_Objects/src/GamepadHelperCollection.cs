/*
 * Groups the helpers of one area with a column length and a navigable flag, and OnNavigation
 * stores the index last reached for GetIndex.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class GamepadHelperCollection {
    public int columnLength;

    public List<GamepadHelper> gamepadHelpers;

    public bool isNavigable;
    public GamepadTaskHelper nextGamepadTask;

    /// <summary>The index navigation last reached in this collection.</summary>
    private int index;

    /// <summary>
    /// The tab argument is ignored here and in OnNavigation; the whole list is returned.
    /// </summary>
    public List<GamepadHelper> GetHelpers(int tab = 0) => gamepadHelpers;
    public int GetHelperCount() => gamepadHelpers.Count;
    public int GetIndex() => index;
    public bool GetIsNavigable() => isNavigable;
    public GamepadTaskHelper GetNextGamepadTask() => nextGamepadTask;
    public void OnNavigation(int tab, int helperIndex) => index = helperIndex;
}
