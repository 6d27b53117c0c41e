namespace Prefabs.UI.Task_Panels.Common;

/// <summary>The panel's item taken with the gamepad: the cursor holds it.</summary>
public abstract partial class DraggableTaskPanel
{
    /// <summary>The item just taken is held by the gamepad's cursor (which then moves it).</summary>
    protected void AssignHeldObject()
    {
        if (gamepadCursor != null)
            gamepadCursor.SetHoldingItem(true);
    }
}
