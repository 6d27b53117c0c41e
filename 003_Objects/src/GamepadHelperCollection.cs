using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class GamepadHelperCollection {
    /// <summary>
    /// Items per row in the grid, so this must be at least one.
    /// </summary>
    public int columnLength;

    public List<GamepadHelper> gamepadHelpers;
}
