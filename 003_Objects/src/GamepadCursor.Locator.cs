using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>The cursor as a locator a panel puts on, moves along with and takes off its items.</summary>
public partial class GamepadCursor
{
    /// <summary>The cursor shows and moves again, at the position given.</summary>
    public void ActivateCursor(Vector3 position)
    {
        SetShowCursor(true);
        SetCanMoveCursor(true);
        SetCursorPosition(position);
    }

    public void DeactivateCursor() => DisableCursor();

    /// <summary>The cursor follows to the position given.</summary>
    public void UpdateCursorPos(Vector3 position) => SetCursorPosition(position);

    /// <summary>The button the cursor is over, or null.</summary>
    public Button buttonUnderCusor => ObjectHovered != null ? ObjectHovered.GetComponentInParent<Button>() : null;

    private UnityEvent connectEvent;
    private UnityEvent<bool> disconnectEvent;

    /// <summary>Invoked when a gamepad starts steering the cursor.</summary>
    public UnityEvent onGamepadConnect
    {
        get
        {
            if (connectEvent == null)
            {
                connectEvent = new UnityEvent();
                gamepadConnected += connectEvent.Invoke;
            }
            return connectEvent;
        }
    }

    /// <summary>Invoked when the gamepad stops steering the cursor (true while the panel's controls stay on).</summary>
    public UnityEvent<bool> onGamepadDisconnect
    {
        get
        {
            if (disconnectEvent == null)
            {
                disconnectEvent = new UnityEvent<bool>();
                gamepadDisconnected += disconnectEvent.Invoke;
            }
            return disconnectEvent;
        }
    }

    /// <summary>The scale an item grows to while the cursor points it out.</summary>
    public float EnlargeModifier = 1.15f;

    /// <summary>The cursor moves to the position given.</summary>
    public void Move(Vector2 position) => SetCursorPosition(position);
}
