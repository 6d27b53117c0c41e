using UnityEngine;

/// <summary>
/// The cursor a panel steers itself: the panel starts it at a place of its own (and hears its gamepad hooks from
/// then on) and ends it; while locked, the cursor is pulled to the place the panel gives, anchored in the cursor's
/// parent, at the strength given (1 puts it there at once).
/// </summary>
public partial class GamepadCursor
{
    private IGamepadCursor interactingPanel;

    /// <summary>The cursor shows and moves for the panel from the place given; the panel gets its gamepad hooks.</summary>
    public void OnBeginGamepadInteraction(Vector2 anchoredPosition, IGamepadCursor panel)
    {
        interactingPanel = panel;
        SetShowCursor(true);
        SetCanMoveCursor(true);
        PlaceAt(anchoredPosition);
        if (panel != null)
            GamepadCursorManager.Instance.RegisterGamepadInterface(panel);
    }

    /// <summary>The panel is done with the cursor: it is unlocked and hidden, and the panel's gamepad hooks end.</summary>
    public void OnEndGamepadInteraction()
    {
        IGamepadCursor panel = interactingPanel;
        interactingPanel = null;
        Unlock();
        DisableCursor();
        if (panel != null)
            GamepadCursorManager.Instance.UnregisterGamepadInterface(panel, false);
    }

    /// <summary>Locks the cursor and pulls it towards the place given, at the strength given (0 to 1).</summary>
    public void Lock(Vector2 anchoredPosition, float strength = 1f)
    {
        Lock();
        if (cursorRect != null)
            PlaceAt(Vector2.Lerp(cursorRect.anchoredPosition, anchoredPosition, Mathf.Clamp01(strength)));
    }

    /// <summary>The place the panel holds the cursor at moved: the cursor goes there.</summary>
    public void UpdateLockedPos(Vector2 anchoredPosition) => PlaceAt(anchoredPosition);

    private void PlaceAt(Vector2 anchoredPosition)
    {
        if (cursorRect == null)
            return;
        cursorRect.anchoredPosition = anchoredPosition;
        lastPosition = cursorRect.position;
    }
}
