using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// The panel as a controller steers it: the graphic the controller navigates to, moving the gamepad's cursor onto a
/// graphic, whether the player grabs the panel's tool, and whether the panel is left once its task is done.
/// </summary>
public abstract partial class TaskPanel
{
    /// <summary>The graphic the controller navigates to on the panel now (none: the pointer moves freely).</summary>
    protected Graphic controllerNavigableUI;

    /// <summary>Whether the panel is left (closed) once its task is done.</summary>
    protected bool leavePanelOnDone;

    /// <summary>Set while the player grabs the panel's tool.</summary>
    protected bool isGrabbing;

    /// <summary>The rect the gamepad's cursor goes to for the graphic: the graphic's own.</summary>
    protected RectTransform GetGamepadCursorTarget(Graphic graphic) => graphic != null ? graphic.rectTransform : null;

    /// <summary>The gamepad's cursor (the live one) moves onto the target; nothing without a cursor or a target.</summary>
    protected void MoveGamepadCursorToGraphic(RectTransform target)
    {
        GamepadCursor cursor = GamepadCursor.Instance;
        if (cursor != null && target != null)
            cursor.SetPosition(target.position);
    }
}
