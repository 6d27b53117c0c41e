/*
 * Shows and hides the limited shop panel by toggling its own GameObject, whose activeSelf also
 * reports whether the panel is open.
 */
using Cinemachine;
using Common;
using DarkTonic.MasterAudio;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;
using UnityEngine.EventSystems;
using Utilities;

public class LimitedShopHandler : MonoBehaviour
{
    public void OpenPanel()
    {
        gameObject.SetActive(true);
    }

    public void ClosePanel()
    {
        gameObject.SetActive(false);
    }

    public bool IsPanelOpened()
    {
        return gameObject.activeSelf;
    }

}
