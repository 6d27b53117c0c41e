using UnityEngine;

namespace Data
{
    /// <summary>
    /// The menu's cursor: shown, or hidden while an animation plays.
    /// </summary>
    public class CursorController : MonoBehaviour
    {
        public bool cursorDisabled;

        public void DisableCursor(bool disable)
        {
            cursorDisabled = disable;
            Cursor.visible = !disable;
        }
    }
}
