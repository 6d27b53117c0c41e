using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

public abstract partial class DraggableTaskPanel
{
    /// <summary>The gamepad helper of the panel: one under it, else the helper in use.</summary>
    protected GamepadTaskHelper gamepadTaskHelper
    {
        get
        {
            GamepadTaskHelper own = GetComponentInChildren<GamepadTaskHelper>(true);
            return own != null ? own : GamepadTaskHelper.Instance;
        }
    }

    public partial class DraggableItem
    {
        /// <summary>How near (in screen units) the pointer must come to the item to take it.</summary>
        public float radius = 50f;

        /// <summary>Where the cursor was when the item was first taken.</summary>
        public Vector2 originInitialCursorPosition;

        /// <summary>The ray that took the item, and the ray it follows now.</summary>
        public Raycast initialHit;
        public Raycast currentHit;

        /// <summary>The item's place on the screen, through the main camera.</summary>
        public Vector2 screenPosition => RectTransformUtility.WorldToScreenPoint(Camera.main, ((Component)this).transform.position);
    }
}
