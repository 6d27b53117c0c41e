using UnityEngine.InputSystem;

namespace Prefabs.UI.Task_Panels
{
    /// <summary>
    /// One side of the gamepad's rumble: the left is the low-frequency motor and the right the
    /// high-frequency one. Each side keeps its own intensity and the gamepad gets both.
    /// </summary>
    public class VibrationChannel
    {
        public enum Side
        {
            Left,
            Right
        }

        private static float left;
        private static float right;

        public readonly Side side;

        public VibrationChannel(Side side) => this.side = side;

        /// <summary>Sets the side's intensity (0 to 1).</summary>
        public void SetVibration(float intensity)
        {
            if (side == Side.Left) left = intensity;
            else right = intensity;
            Gamepad.current?.SetMotorSpeeds(left, right);
        }

        public void TurnVibrationOff() => SetVibration(0f);
    }
}
