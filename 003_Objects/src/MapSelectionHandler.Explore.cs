using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// The screen as the explore mode reads it: the map chosen by index, which maps are locked, the
/// chosen map's title, its download id and version, where it is downloaded from, and whether it
/// ships with the game.
/// </summary>
public abstract partial class MapSelectionHandler
{
    [SerializeField] private TMP_Text mapTitleText;

    /// <summary>The version of the maps' downloads.</summary>
    public int mapVersion = 1;

    /// <summary>Where the maps are downloaded from (a setting of the screen).</summary>
    public string remoteMapPath;

    /// <summary>The index of the chosen map among the usable ones.</summary>
    public int mapIndex
    {
        get => _usableBubbleIndex;
        set => _usableBubbleIndex = value;
    }

    /// <summary>Each usable map's lock: the unlockable it needs that the player lacks; null for an unlocked map.</summary>
    public List<string> AvailableMaps
    {
        get
        {
            List<string> locks = new List<string>();
            if (_usableBubbles == null)
                return locks;
            List<string> owned = DataHelper.UserData.userData.unlockableData;
            foreach (MapsData.MapBubble bubble in _usableBubbles)
                locks.Add(string.IsNullOrEmpty(bubble.requiredUnlockableId) || owned.Contains(bubble.requiredUnlockableId) ? null : bubble.requiredUnlockableId);
            return locks;
        }
    }

    /// <summary>The chosen map's download id.</summary>
    public string persistentID => selectedMap.persistentID;

    /// <summary>Whether the chosen map ships with the game (its data is in the resources' "Maps" folder).</summary>
    public bool IsLocalMap => Resources.Load<TextAsset>("Maps/" + persistentID) != null;

    /// <summary>Shows the text as the chosen map's title.</summary>
    public void UpdateText(string title)
    {
        if (mapTitleText != null)
            mapTitleText.text = title;
    }
}
