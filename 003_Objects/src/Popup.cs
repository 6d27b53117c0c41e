using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens the game's popups by name on the popup canvas (a blank one when its prefab is missing),
/// and keeps the list of popups waiting to show.
/// </summary>
public class Popup : Singleton<Popup>
{
    public new static Popup instance => Instance;

    /// <summary>The popups waiting to show.</summary>
    public List<string> pop = new List<string>();

    public void clearList() => pop.Clear();

    /// <summary>Opens the popup of the name (its prefab under Resources/Popups) on the popup canvas.</summary>
    public static GameObject Create(string popupName)
    {
        Transform parent = PopupCanvas.Instance.transform;
        GameObject prefab = Resources.Load<GameObject>("Popups/" + popupName);
        GameObject popup = prefab != null ? Instantiate(prefab, parent) : new GameObject(popupName);
        if (prefab == null)
            popup.transform.SetParent(parent, false);
        popup.name = popupName;
        popup.SetActive(true);
        return popup;
    }
}
