/*
 * Holds the state shared by the map selection screens: the list of maps the player may pick, the
 * index of the current one, and the actions that launch or unlock it. Awake builds the list from
 * the maps valid for the current network target. UpdateAccordingGamemode rebuilds it each time
 * remote config reports an update. During an online invite the list is narrowed to the one map
 * being joined. Derived screens draw the list and move _usableBubbleIndex through the virtual
 * bubble methods, while SelectMap and OpenEarlyAccessPanel act on the map at that index.
 */
using Managers.GameManagers;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System;
using static TraductionKeysUI;
using I2.Loc;
using UI.GUI;
using Objects;
using UnityEngine.SceneManagement;
using Managers;
using GameAnalyticsSDK;
using UnityEngine.UI;

public abstract partial class MapSelectionHandler : MonoBehaviour
{
    [Separator("Map and Game Mode Data", true)]
    [SerializeField] private GameModesData gameModesData;

    [SerializeField] private MapsData mapsData;

    /// <summary>
    /// When true, the list follows the current game mode's host or invite setting; when false,
    /// every valid map is offered and the unlock button's text depends on the Firebase connection.
    /// </summary>
    [SerializeField] protected bool isOnlineSelection = false;

    [Separator("Buttons", true)]
    public MainUIButtonHandler playButton;
    public MainUIButtonHandler UnlockMapButton;
    public MainUIButtonHandler WhyAmIOfflineButton;

    /// <summary>
    /// Raised by SelectMap with the chosen map before the game is launched; being static, it
    /// reaches the listeners of every selection screen.
    /// </summary>
    public static event EventHandler<MapsData.MapBubble> OnMapSelected;

    public EMap selectedMapId
    {
        get
        {
            // Falls back to GooseChapel only when selectedMap is null.
            return selectedMap != null ? selectedMap.mapId : EMap.GooseChapel;
        }
    }

    public MapsData.MapBubble selectedMap
    {
        get
        {
            // Before Awake builds the list, this falls back to the first map in mapsData.
            return _usableBubbles != null ? _usableBubbles[_usableBubbleIndex] : mapsData.maps[0];
        }
    }

    [Separator("Controller", true)]
    [SerializeField] protected GamepadNavHelper gamepadNavHelper;

    protected List<MapsData.MapBubble> _usableBubbles;
    /// <summary>
    /// Position of the current map in _usableBubbles, written by the derived screens' hover and
    /// scroll code.
    /// </summary>
    protected int _usableBubbleIndex = 0;
    /// <summary>
    /// Tint for locked cells: white at quarter opacity.
    /// </summary>
    protected Color disabled = new Color(1, 1, 1, 0.25f);

    protected virtual void Awake()
    {
        // Registered once per instance, so every remote config update rebuilds the list.
        FirebaseRemoteConfigManager.updated.AddListener(() => { UpdateAccordingGamemode(); });

        _usableBubbles = new List<MapsData.MapBubble>();

        // Without a GameManager, the target of Photon_Steam is used.
        var validMaps = mapsData.GetValidMap((GameManager.instance?.GetNetworkGameMode() ?? NetworkingMode.Photon_Steam).GetTarget());

        if (isOnlineSelection)
        {
            // The current game mode indexes gameModesData.datas, and its selectMap picks the
            // branch; any other selectMap value leaves the list empty.
            switch (gameModesData.datas[(int)GameManager.instance.GetCurrentGameMode()].selectMap)
            {
                case GameModesData.ESelectMap.LOCAL_MULTI_HOST:
                case GameModesData.ESelectMap.ONLINE_MULTI_HOST:
                case GameModesData.ESelectMap.STEAM_MULTI_HOST:
                {
                    _usableBubbles.AddRange(validMaps);
                }
                break;
                
                case GameModesData.ESelectMap.LOCAL_MULTI_INVITE:
                case GameModesData.ESelectMap.ONLINE_MULTI_INVITE:
                case GameModesData.ESelectMap.STEAM_MULTI_INVITE:
                {
                    // Steam invites look the map up by the lobby's map ID; others by the session's
                    // map ID.
                    _usableBubbles.Add(GameManager.instance.GetCurrentGameMode() == GameModesData.ESelectMap.STEAM_MULTI_INVITE
                        ? validMaps.Find(x => x.mapId == MenuSteamSettings.Instance.SettingsMatch._mapId)
                        : validMaps.Find(x => x.mapId == GameManager.instance._map));
                }
                    break;
            }
        }
        else
        {
            _usableBubbles.AddRange(validMaps);
                
            if(FirebaseManager.isConnected)
            {
                UnlockMapButton.SetText(MENU_EARLY_ACCESS);
            }
            else
            {
                UnlockMapButton.SetText(MENU_LOCKED);
            }
        }
    }

    protected void OnEnable()
    {
        // OnEnable runs after Awake and again on each re-enable, so navigation is rebuilt every
        // time the screen is shown; PauseManager.Instance must exist by then.
        SetGamepadNavigation(PauseManager.Instance.GetColor(ColorType.ColorType3Base),PauseManager.Instance.GetColor(ColorType.ColorType3Off));
    }
    #region Bubbles
    /// <summary>
    /// The base versions do nothing; each derived screen overrides the ones it uses.
    /// </summary>
    public virtual void UpdateBubbles()
    {
    }

    public virtual void HoverBubble(byte index)
    {
        
    }

    public virtual void UnHoverBubble(byte index)
    {
        
    }

    public virtual void ClickBubble(byte index)
    {

    }

    protected virtual void SetGamepadNavigation(Color selectedColor, Color unSelectedColor) { }
    #endregion

    #region Trigger
    public void UpdateAccordingGamemode()
    {
        // Mirrors Awake but clears the list first, and in host modes also swaps in the mapsData
        // entry for the map already set on GameManager.
        _usableBubbles.Clear();

        var validMaps = mapsData.GetValidMap((GameManager.instance?.GetNetworkGameMode() ?? NetworkingMode.Photon_Steam).GetTarget());

        if (isOnlineSelection)
        {
            switch (gameModesData.datas[(int)GameManager.instance.GetCurrentGameMode()].selectMap)
            {
                case GameModesData.ESelectMap.LOCAL_MULTI_HOST:
                case GameModesData.ESelectMap.ONLINE_MULTI_HOST:
                case GameModesData.ESelectMap.STEAM_MULTI_HOST:
                {
                    _usableBubbles.AddRange(validMaps);

                    if (GameManager.instance._map != EMap.None)
                    {
                        // Finds the map already chosen on GameManager in mapsData.maps and puts
                        // that entry in place of the list entry with the same map ID, keeping its
                        // position.
                        int _iIndex = mapsData.maps.IndexOf(mapsData.maps.Find(x => x.mapId == GameManager.instance._map));

                        _usableBubbles[_usableBubbles.IndexOf(_usableBubbles.Find(x => x.mapId == mapsData.maps[_iIndex].mapId))] =
                            mapsData.maps[_iIndex];
                    }
                }
                    break;
                
                case GameModesData.ESelectMap.LOCAL_MULTI_INVITE:
                case GameModesData.ESelectMap.ONLINE_MULTI_INVITE:
                case GameModesData.ESelectMap.STEAM_MULTI_INVITE:
                {
                    _usableBubbles.Add(GameManager.instance.GetCurrentGameMode() == GameModesData.ESelectMap.STEAM_MULTI_INVITE
                        ? validMaps.Find(x => x.mapId == MenuSteamSettings.Instance.SettingsMatch._mapId)
                        : validMaps.Find(x => x.mapId == GameManager.instance._map));
                }
                    break;
            }
        }
        else
        {
            _usableBubbles.AddRange(validMaps);
            
            if(FirebaseManager.isConnected)
            {
                UnlockMapButton.SetText(MENU_EARLY_ACCESS);
            }
            else
            {
                UnlockMapButton.SetText(MENU_LOCKED);
            }
        }
    }

    public void SelectMap()
    {
        OnMapSelected?.Invoke(this, selectedMap);

        // Only Local and Steam launch a game here; other networking modes only raise the event and
        // log analytics.
        switch (GameManager.instance.GetGameMode())
        {
            case ENetworkingMode.Local:
                GameManager.instance.LaunchLocalInvitation(3);
                break;
            case ENetworkingMode.Steam:
                GameManager.instance.LaunchSteamInvitation();
                break;
        }
        
        // Game Analytics
        GameAnalytics.NewDesignEvent("Play:Menu:MapSelection:" + selectedMap.title + ":SENIOR_PM:v1");

    }

    public void OpenEarlyAccessPanel()
    {
        // The footnote shows the offline text only for online selection while Firebase isn't
        // connected.
        PopupController.MakeRewardInfoPopUp(TraductionKeysUI.MENU_EARLY_ACCESS, selectedMap.image,
            message: selectedMap.Description,
            puFootnoteText: isOnlineSelection && ! FirebaseManager.isConnected
                ? TraductionKeysUI.TOKEN_POPUP_OFFLINE_MAPSELECTION
                : TraductionKeysUI.TOKEN_POPUP_ONLINE_MAPSELECTION, isWebLink: false, objectID: "PopupController");
    }
    #endregion
    
    public bool IsUsable(MapsData.MapBubble _bubble)
    {
        // Builds the valid map list for the current target again on every call and checks whether
        // the bubble is in it.
        return mapsData.GetValidMap((GameManager.instance?.GetNetworkGameMode() ?? NetworkingMode.Photon_Steam).GetTarget()).Contains(_bubble);
    }
}
