using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

[System.Serializable]
public class JoystickDropHelperCollection {
    [Header("Drop Helpers")]
    public List<JoystickDropHelper> dropHelpers;
    [Header("Properties")]
    public int columnLength;

    /// <summary>The drop target at the given row and column, or null past the end.</summary>
    public RectTransform GetPoint(int tab, int index) {
        var i = tab * columnLength + index;
        return i >= 0 && i < dropHelpers.Count && dropHelpers[i].dropTarget != null ? dropHelpers[i].dropTarget.GetComponent<RectTransform>() : null;
    }
}
