using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

/// <summary>The shuttle panel played with a gamepad: whether one is in use, and the square under the cursor's centre.</summary>
public partial class FixResetShuttle
{
    /// <summary>Whether the gamepad is the device in use.</summary>
    private bool isGamepad => Gamepad.current != null && InputDeviceManager.DeviceType == InputDevice.Gamepad;

    /// <summary>The square under the on-screen cursor's centre is entered.</summary>
    private void raycastMouseCenter()
    {
        GamepadOnScreenCursor cursor = EventSystem.current != null ? EventSystem.current.GetComponentInChildren<GamepadOnScreenCursor>() : null;
        if (cursor != null) LightSquareAt(cursor.transform.position);
    }

    /// <summary>
    /// The square under the screen point is entered: it lights when it can be lit and touches the last lit square (any
    /// square when none is lit yet); every square of the layout lit, the shuttle is reset.
    /// </summary>
    private void LightSquareAt(Vector2 point)
    {
        if (squares == null || taskComplete) return;

        Camera camera = canvas == null || canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera;

        foreach (LayoutSquare square in squares)
        {
            if (square == null || !square.CanBeLit || square.Lit) continue;
            if (!RectTransformUtility.RectangleContainsScreenPoint(square.Image.rectTransform, point, camera)) continue;
            if (lastSquare != null && !square.IsAdjacentTo(lastSquare)) return;

            square.Light(true);
            lastSquare = square;
            if (blipSfx != null) AudioManager.PlaySFX(blipSfx, 1f, 1f);
            if (System.Linq.Enumerable.All(System.Linq.Enumerable.OfType<LayoutSquare>(squares), s => !s.CanBeLit || s.Lit))
            {
                taskComplete = true;
                CompleteTask();
            }
            return;
        }
    }
}
