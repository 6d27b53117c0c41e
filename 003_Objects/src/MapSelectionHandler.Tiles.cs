/// <summary>
/// What the map tiles tell the screen: a tile hovered or selected, left, or clicked.
/// </summary>
public abstract partial class MapSelectionHandler
{
    /// <summary>The tile at the index is hovered or selected: the screen shows its map, locked or not.</summary>
    public void HandleMapLockedVisuals(byte index) => HoverBubble(index);

    /// <summary>The tile at the index is left: the screen stops showing its map.</summary>
    public void ClearMapLockedVisuals(byte index) => UnHoverBubble(index);

    /// <summary>The tile at the index is clicked: its map becomes the chosen one.</summary>
    public void SetMapPreference(byte index)
    {
        if (_usableBubbles != null && _usableBubbles.Count > 0)
            _usableBubbleIndex = index % _usableBubbles.Count;
        ClickBubble(index);
    }
}

public abstract partial class MapSelectionHandler
{
    /// <summary>The map chosen.</summary>
    public EMap CurrentMap() => selectedMapId;
}
