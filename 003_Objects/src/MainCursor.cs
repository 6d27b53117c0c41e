using UnityEngine;

/// <summary>
/// The game's own cursor object (drawn in place of the system pointer), and the Steam controller's cursor
/// mode, in which a stick steers it.
/// </summary>
public class MainCursor : Singleton<MainCursor>
{
    [SerializeField] private GameObject cursorObject;

    /// <summary>Whether the Steam controller steers the cursor.</summary>
    public static bool Is_SC_Enabled;

    /// <summary>The direction the Steam controller pushes the cursor in.</summary>
    public static Vector2 SC_CursorDir;

    /// <summary>The cursor's object (this object when none is set).</summary>
    public GameObject CursorObject => cursorObject != null ? cursorObject : gameObject;

    /// <summary>Whether the cursor is over (holding) a draggable item, which it shows.</summary>
    public bool IsOnDraggableItem { get; private set; }

    public void SetIsOnDraggableItem(bool onItem) => IsOnDraggableItem = onItem;

    private void Update()
    {
        CursorObject.transform.position = ControlHandler.GetMousePos();
    }
}
