using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

[System.Serializable]
public class JoystickDropHelperCollection {
    [Header("Drop Helpers")]
    public List<JoystickDropHelper> dropHelpers;
    [Header("Properties")]
    public int columnLength;
}
