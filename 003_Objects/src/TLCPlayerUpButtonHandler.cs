using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>A player row's up button on the TLC teams panel (the gamepad's cursor can drag it).</summary>
public class TLCPlayerUpButtonHandler : MonoBehaviour
{
    /// <summary>The up button of the first player row shown (null when none is).</summary>
    public static Button FirstPlayerUp =>
        FindObjectsOfType<TLCPlayerUpButtonHandler>().Where(handler => handler.isActiveAndEnabled)
            .OrderBy(handler => handler.transform.GetSiblingIndex())
            .Select(handler => handler.GetComponent<Button>()).FirstOrDefault(button => button != null);
}

/// <summary>A player row's down button on the TLC teams panel (the gamepad's cursor can drag it).</summary>
public class TLCPlayerDownButtonHandler : MonoBehaviour
{
}
