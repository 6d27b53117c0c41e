using UnityEngine;

namespace Prefabs.UI.Task_Panels.Arcade
{
    /// <summary>
    /// The stick as the arcade games read it: player 1 plays on this stick, player 2 on the second
    /// gamepad.
    /// </summary>
    public partial class ArcadeJoyStick_IO
    {
        /// <summary>The direction the stick is pushed, as a unit vector; zero when it rests.</summary>
        public Vector2 GetDirectionPlayer1()
        {
            if (currentDirection == StickDirection.None || currentDirection == StickDirection.InActive)
                return Vector2.zero;

            float _radians = Mathf.Deg2Rad * GetAngleFromDirection(currentDirection);
            return new Vector2(Mathf.Cos(_radians), Mathf.Sin(_radians));
        }

        public Vector2 GetDirectionPlayer2() => gamepadTaskHelper != null ? gamepadTaskHelper.GetDirectionPlayer2() : Vector2.zero;

        public RectTransform rectTransform => (RectTransform)transform;

        /// <summary>The direction the stick is pushed.</summary>
        public StickDirection Direction => currentDirection;

        /// <summary>The direction the stick is shown pushed; setting it pushes the stick there.</summary>
        public StickDirection OnScreenDirection
        {
            get => currentDirection;
            set { if (value != currentDirection) PushJoystick(value); }
        }

        /// <summary>The stick's push as a vector (player 1's direction).</summary>
        public Vector2 InputVector => GetDirectionPlayer1();

        /// <summary>Whether the pointer is held down on the stick's zone.</summary>
        public bool MouseHold => Input.GetMouseButton(0) && eventZone != null
            && RectTransformUtility.RectangleContainsScreenPoint(eventZone.rectTransform, Input.mousePosition, null);
    }
}
