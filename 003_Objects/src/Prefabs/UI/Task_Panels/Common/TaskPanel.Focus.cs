using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Common;

public abstract partial class TaskPanel
{
    /// <summary>Whether the panel is closed.</summary>
    protected bool closed;

    /// <summary>The graphics turned with the panel when it rotates.</summary>
    protected Graphic[] childComponentsToRotate = new Graphic[0];

    /// <summary>Whether the gamepad drives this panel now.</summary>
    protected bool IsFocusedTask => GamepadTaskHelper.Instance != null && GamepadTaskHelper.Instance.GetGamepadTask() == this;

    /// <summary>Whether the panel is open and on screen.</summary>
    protected bool isInFocus => isActiveAndEnabled && !closed;

    /// <summary>Whether the left mouse button is held on the panel.</summary>
    protected bool IsMouseInUse() => PlayerTask.IsMouseInUse();

    /// <summary>Shows the cursor over the panel and answers whether the left mouse button is held.</summary>
    protected bool IsMouseInUse(Texture2D cursor) => PlayerTask.IsMouseInUse(cursor);
}
