using Cinemachine;
using Common;
using DarkTonic.MasterAudio;
using Global.Minigames.Codebreaker;
using Global.MMO.ProgressionSystem;
using Global.MMO.Timer.Enums;
using Global.RoundSchedule.Rounds;
using Global.Settings;
using Global.Utilities;
using Handlers.GameHandlers.PlayerHandlers;
using Interfaces;
using Schemas;
using UnityEngine;
using UnityEngine.EventSystems;
using Utilities;

/// <summary>
/// Shop panel whose open state is simply whether its GameObject is active.
/// </summary>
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
        // Uses activeSelf, so it stays true even when a parent is inactive.
        return gameObject.activeSelf;
    }

}
