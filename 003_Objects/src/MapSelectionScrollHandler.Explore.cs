using System;
using System.Collections.Generic;

/// <summary>The scrolling screen as the explore mode reads it: its maps, and each end of a scroll (whether the maps still move).</summary>
public partial class MapSelectionScrollHandler
{
    private readonly Dictionary<Action<bool>, Action<bool>> mapChangeListeners = new Dictionary<Action<bool>, Action<bool>>();

    public List<MapsData.MapBubble> AllMaps => _usableBubbles;

    /// <summary>Raised when a scroll ends, with whether the maps are still moving.</summary>
    public event Action<bool> MapChangeHandler
    {
        add
        {
            if (value == null || mapChangeListeners.ContainsKey(value))
                return;
            Action<bool> listener = _ => value(isMovingMaps());
            mapChangeListeners[value] = listener;
            OnMapScroll += listener;
        }
        remove
        {
            if (value != null && mapChangeListeners.Remove(value, out Action<bool> listener))
                OnMapScroll -= listener;
        }
    }
}
