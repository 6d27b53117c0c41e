using UnityEngine;

namespace CyleTia.Managers
{
    /// <summary>The pointer's buttons, read the same way on every platform (the mouse, or a touch as its left button).</summary>
    public static class CrossPlatformInputManager
    {
        public static bool GetMouseButton(int button) => Input.GetMouseButton(button);

        public static bool GetMouseButtonDown(int button) => Input.GetMouseButtonDown(button);
    }
}
