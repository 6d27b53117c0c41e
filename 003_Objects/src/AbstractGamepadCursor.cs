using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// A panel item the gamepad cursor can select: the selected one carries the cursor indicator (an
/// arrow beside it or an outline behind it), and the stick moves the selection between items.
/// Cursor id -1 is the mouse; a gamepad cursor takes the id of its gamepad.
/// </summary>
public abstract class AbstractGamepadCursor : Selectable
{
    /// <summary>The corners of a rect, where the search for a neighbouring item starts.</summary>
    public enum CornerPoint
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }

    /// <summary>The cursor playing now: -1 for the mouse.</summary>
    public static int ActiveCursorID = -1;

    /// <summary>The cursor that played last, restored when a panel opens.</summary>
    public static int LastActiveCursorID = -1;

    /// <summary>The item the cursor is on.</summary>
    public static AbstractGamepadCursor Current { get; private set; }

    public static int ConnectedControllerCount => Gamepad.all.Count;

    [SerializeField] private Image cursorIndicator;

    private CursorType[] cursorTypes = { CursorType.Arrow, CursorType.Outline };
    private CursorType cursorType = CursorType.Arrow;
    private bool cursorDisabled;

    /// <summary>Whether a gamepad is plugged in to drive the cursor.</summary>
    public bool ConnectedToController => ConnectedControllerCount > 0;

    /// <summary>The indicator shown on this item while the cursor is on it.</summary>
    public Image GetCursorIndicator() => cursorIndicator;

    public void SetIndicator(Image _indicator) => cursorIndicator = _indicator;

    /// <summary>Whether the cursor may move here: a live, usable item that is not the one it is on.</summary>
    public bool GetIsValidSelection() => this != null && this != Current && isActiveAndEnabled && IsInteractable();

    /// <summary>The cursor comes onto this item: it becomes the selection and shows the indicator.</summary>
    public virtual void InnerOnEnable()
    {
        Current = this;
        cursorDisabled = false;
        RecalculateCursorTransform();
    }

    /// <summary>The cursor leaves this item: the indicator hides.</summary>
    public virtual void InnerOnDisable()
    {
        if (Current == this) Current = null;
        if (cursorIndicator != null) cursorIndicator.enabled = false;
    }

    /// <summary>Called each frame the panel drives the cursor.</summary>
    public virtual void InnerUpdate()
    {
        if (Current == this && !cursorDisabled) RecalculateCursorTransform();
    }

    /// <summary>The kinds of cursor this item may show.</summary>
    public void SetCursor(CursorType[] _types, Image _indicator)
    {
        if (_types != null && _types.Length > 0) cursorTypes = _types;
        if (_indicator != null) cursorIndicator = _indicator;
    }

    /// <summary>Ties this item to a cursor by id (-1 the mouse).</summary>
    public void SetCursor(int _cursorID, Image _indicator)
    {
        ActiveCursorID = _cursorID;
        if (_indicator != null) cursorIndicator = _indicator;
    }

    /// <summary>Shows the cursor as the kind given, when this item allows it.</summary>
    public void SwitchToCursor(CursorType _type)
    {
        if (System.Array.IndexOf(cursorTypes, _type) >= 0) cursorType = _type;
        RecalculateCursorTransform();
    }

    /// <summary>Shows the cursor as another item shows it.</summary>
    public void SwitchToCursor(AbstractGamepadCursor _cursor)
    {
        if (_cursor != null) SwitchToCursor(_cursor.cursorType);
    }

    /// <summary>Hides the indicator while the mouse drives (the gamepad cursor is off).</summary>
    public void DisableCursor()
    {
        cursorDisabled = true;
        if (cursorIndicator != null) cursorIndicator.enabled = false;
    }

    /// <summary>Back to the first kind of cursor; the indicator shows again when asked.</summary>
    public void ResetCursor(bool _show)
    {
        cursorType = cursorTypes[0];
        cursorDisabled = !_show;
        if (cursorIndicator != null) cursorIndicator.enabled = _show && Current == this;
    }

    /// <summary>Puts the indicator on this item: an arrow above it, an outline behind it.</summary>
    public void RecalculateCursorTransform() => PlaceIndicator(transform);

    /// <summary>Shows the indicator on another object (one the panel made outside its items).</summary>
    public void ActivateExternalCursorIndicator(Transform _target) => PlaceIndicator(_target);

    private void PlaceIndicator(Transform _target)
    {
        if (cursorIndicator == null || _target == null || cursorDisabled) return;
        cursorIndicator.rectTransform.SetParent(_target, false);
        if (cursorType == CursorType.Outline) cursorIndicator.rectTransform.SetAsFirstSibling();
        else cursorIndicator.rectTransform.SetAsLastSibling();
        cursorIndicator.enabled = true;
    }
}
