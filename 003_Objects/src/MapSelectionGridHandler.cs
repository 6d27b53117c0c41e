/*
 * Shows the maps of the base selection screen as a fixed grid of cells, one map per cell in map ID
 * order, and fills a shared details panel when a cell is hovered. Awake first lets the base class
 * build the usable map list, then wires each cell back to this screen and draws the grid. Hovering
 * writes the hovered position into the base class's selected index. The play and unlock buttons
 * then read that index through SelectMap and OpenEarlyAccessPanel. Gamepad navigation is wired by
 * hand between cell indices each time the screen is enabled, and the middle-row links are set only
 * for a twelve-cell grid.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using I2.Loc;
using UI.GUI;
using GameAnalyticsSDK;
using UnityEngine.EventSystems;
using Objects;
using Vector2 = UnityEngine.Vector2;

public class MapSelectionGridHandler : MapSelectionHandler
{
    /// <summary>
    /// Grid cells in display order; cell i shows the i-th map once UpdateBubbles has sorted the
    /// list by map ID. Gamepad navigation needs at least six cells and wires the full layout only
    /// for exactly twelve.
    /// </summary>
    public Handlers.MenuSceneHandlers.MapSelectionGridElement[] gridElements;

    [SerializeField] private TMP_Text title;
    [SerializeField] private TMP_Text description;
    [SerializeField] private TMP_Text recommendedPlayers;
    [SerializeField] private TMP_Text features;
            
    [SerializeField] private RectTransform mapDetails;

    [Space()]
    [SerializeField] ESoundUI buttonSound;
    [SerializeField] private Color borderDefaultColor;
    [SerializeField] private Color borderSelectedColor;

    /// <summary>
    /// Placed between the three feature texts in the hover details.
    /// </summary>
    private string seperator = "";

    protected override void Awake()
    {
        // Must run before UpdateBubbles below, because the base Awake builds _usableBubbles and
        // UpdateBubbles reads it.
        base.Awake();

        // Each cell tells this screen of its hover, selection and click by its index, and shows its map.
        for (byte i = 0; i < gridElements.Length; i++)
            gridElements[i].Init(FindObjectOfType<Handlers.MenuSceneHandlers.MainMenuScreenHandler>(), this, i, buttonSound);
        UpdateBubbles();

        // Play launches the selected map and unlock opens the early-access popup for it; both read
        // the base selectedMap, so they act on whichever cell was last hovered.
        playButton.onClick.AddListener(() => SelectMap());
        UnlockMapButton.onClick.AddListener(() => OpenEarlyAccessPanel());
        WhyAmIOfflineButton.onClick.AddListener(() =>
        {
            PopupController.MakeWebRequestUITxt(TraductionKeysUI.MENU_WHY_AM_I_OFFLINE_POPUP, FirebaseManager.isWebLink, FirebaseManager.isWebLink ? "" : "TokenNotValidPoopUp", title: TraductionKeysUI.GLOBAL_INFORMATION);
        });
    }
    #region Bubbles
    public override void UpdateBubbles()
    {
        // Sorting replaces the shared list, so from here on selectedMap and _usableBubbleIndex
        // refer to positions in map ID order.
        _usableBubbles = _usableBubbles.OrderBy(bubble => bubble.mapId).ToList();

        // Map i goes to cell i, so the list must not hold more maps than gridElements has cells.
        for (int i = 0; i < _usableBubbles.Count; ++i)
        {
            gridElements[i].isOnline = false;
            
            // A cell is locked when its map isn't in the valid map list for the current network
            // target; locked cells get the faded tint, the lock overlay and a lock text chosen by
            // whether Firebase is connected.
            gridElements[i].isLocked = !IsUsable(_usableBubbles[i]);
            if (gridElements[i].isLocked)
            {
                gridElements[i].textMeshProComingSoon.SetText(TraductionKeysUI.GLOBAL_COMINGSOON);
                gridElements[i].MapImage.color = disabled;
                gridElements[i].lockScreen.SetActive(true);
                gridElements[i].lockScreenHandler.SetMapToUnlock(_usableBubbles[i]);

                gridElements[i].lockText.SetText(FirebaseManager.isConnected ? TraductionKeysUI.MENU_EARLY_ACCESS_REMAIN : TraductionKeysUI.MENU_LOCKED_REMAIN);
            }
            else
            {
                gridElements[i].lockScreen.SetActive(false);
                gridElements[i].MapImage.color = Color.white;
            }
            gridElements[i].MapImage.sprite = _usableBubbles[i].image;
            gridElements[i].TextMp.SetText(_usableBubbles[i].title);
        }

        // Cells left over once every map is placed are shown as locked placeholders with no title
        // and with lockedRemain hidden; e.g. with five maps and twelve cells, cells 5 to 11.
        if (_usableBubbles.Count < gridElements.Length)
        {
            for (int i = _usableBubbles.Count; i < gridElements.Length; ++i)
            {
                gridElements[i].isOnline = false;
                
                gridElements[i].lockScreen.SetActive(true);
                gridElements[i].lockScreenHandler.lockedRemain.SetActive(false);
                gridElements[i].textMeshProComingSoon.SetText(TraductionKeysUI.GLOBAL_COMINGSOON);
                
                gridElements[i].MapImage.color = disabled;
                gridElements[i].TextMp.text = "";
            }
        }
    }

    public override void HoverBubble(byte index)
    {
        // An index of 255 is ignored and leaves the details panel and the buttons as they were.
        if(index == 255)
            return;
        
        title.transform.parent.gameObject.SetActive(true);

        // The index wraps by the map count, e.g. cell 7 with five maps selects map 2; this becomes
        // the map used by SelectMap and OpenEarlyAccessPanel.
        _usableBubbleIndex = index % _usableBubbles.Count;
        
        title.text = _usableBubbles[_usableBubbleIndex].Title.ToString();
        description.text = _usableBubbles[_usableBubbleIndex].Description.ToString();
        recommendedPlayers.text = _usableBubbles[_usableBubbleIndex].GetNumberOfPlayersRecommended().ToString();
        // Reads the first three entries of mapFeatures, so each map needs at least three features.
        features.text = $"{_usableBubbles[_usableBubbleIndex].mapFeatures[0].getFetureAsText()} {seperator} {_usableBubbles[_usableBubbleIndex].mapFeatures[1].getFetureAsText()} {seperator} {_usableBubbles[_usableBubbleIndex].mapFeatures[2].getFetureAsText()}";
        // The layout rebuild of the details panel is passed to DelayAction with 0.15 rather than
        // run at once, after the new texts have been set.
        JALTETOR_Tools.DelayAction(this, new Action(()=>LayoutRebuilder.ForceRebuildLayoutImmediate(mapDetails)), 0.15f);

        var _isLocked = !IsUsable(_usableBubbles[_usableBubbleIndex]);
        
        // Exactly one of play and unlock is shown; the offline help button appears only for a
        // locked map in online selection while Firebase isn't connected.
        playButton.gameObject.SetActive(!_isLocked);
        UnlockMapButton.gameObject.SetActive(_isLocked);
        WhyAmIOfflineButton.gameObject.SetActive(_isLocked && isOnlineSelection && !FirebaseManager.isConnected);
    }

    public override void UnHoverBubble(byte index)
    {
        // Hides the details panel; the selected index is still moved to the unhovered cell, so
        // selectedMap keeps pointing at the last cell touched.
        title.transform.parent.gameObject.SetActive(false);

        _usableBubbleIndex = index % _usableBubbles.Count;

        // The outline goes back to the default colour only for cells flagged online; this uses the
        // raw index, not the wrapped one.
        if ((gridElements[index].isOnline))
            gridElements[index].GetComponent<Outline>().effectColor = borderDefaultColor;
    }
    #endregion

    #region Gamepad
    protected override void SetGamepadNavigation(Color selectedColor, Color unSelectedColor)
    {
        #region Corners

        // Unity's Navigation is a struct, so each cell's settings are copied, edited and assigned
        // back; without the write-back the cell would keep its old links.
        var nav = gridElements[0].gamepadNav;
        nav.mode = Navigation.Mode.Explicit;
        nav.selectOnLeft = gridElements[3].GetComponent<Button>();
        nav.selectOnRight = gridElements[1].GetComponent<Button>();
        // Up from cell 0 wraps to the last cell, which is cell 11 in a twelve-cell grid.
        nav.selectOnUp = gridElements.Last().GetComponent<Button>();
        nav.selectOnDown = gridElements[2].GetComponent<Button>();
        gridElements[0].gamepadNav = nav;

        nav = gridElements[1].gamepadNav;
        nav.mode = Navigation.Mode.Explicit;
        nav.selectOnLeft = gridElements[0].GetComponent<Button>();
        nav.selectOnRight = gridElements[2].GetComponent<Button>();
        nav.selectOnUp = gridElements[3].GetComponent<Button>();
        nav.selectOnDown = gridElements[5].GetComponent<Button>();
        gridElements[1].gamepadNav = nav;

        nav = gridElements[2].gamepadNav;
        nav.mode = Navigation.Mode.Explicit;
        nav.selectOnLeft = gridElements[1].GetComponent<Button>();
        nav.selectOnRight = gridElements[3].GetComponent<Button>();
        nav.selectOnUp = gridElements[0].GetComponent<Button>();
        nav.selectOnDown = gridElements[4].GetComponent<Button>();
        gridElements[2].gamepadNav = nav;

        nav = gridElements[3].gamepadNav;
        nav.mode = Navigation.Mode.Explicit;
        nav.selectOnLeft = gridElements[2].GetComponent<Button>();
        nav.selectOnRight = gridElements[0].GetComponent<Button>();
        nav.selectOnUp = gridElements[1].GetComponent<Button>();
        // Picks the third cell from the end: in a twelve-cell grid Reverse yields 11, 10, 9 and
        // Last of those is cell 9.
        nav.selectOnDown = gridElements.Reverse().Take(3).Last().GetComponent<Button>();
        gridElements[3].gamepadNav = nav;
        #endregion

        #region MiddleRow
        // Cells 4 to 11 are wired only in a twelve-cell grid; any other size keeps only the corner
        // links above.
        if (gridElements.Length != 12)
            return;
        
        nav = gridElements[4].gamepadNav;
        nav.mode = Navigation.Mode.Explicit;
        // The row ends wrap: left from 4 goes to 11, and right from 11 goes back to 4.
        nav.selectOnLeft = gridElements[11].GetComponent<Button>();
        nav.selectOnRight = gridElements[5].GetComponent<Button>();
        nav.selectOnUp = gridElements[2].GetComponent<Button>();
        nav.selectOnDown = gridElements[8].GetComponent<Button>();
        gridElements[4].gamepadNav = nav;
        
        nav = gridElements[5].gamepadNav;
        nav.mode = Navigation.Mode.Explicit;
        nav.selectOnLeft = gridElements[4].GetComponent<Button>();
        nav.selectOnRight = gridElements[6].GetComponent<Button>();
        nav.selectOnUp = gridElements[1].GetComponent<Button>();
        nav.selectOnDown = gridElements[9].GetComponent<Button>();
        gridElements[5].gamepadNav = nav;
        
        // From cell 6 on, up and down lead to the same partner cell (6 with 10, 7 with 11, 8 with
        // 4, 9 with 5).
        nav = gridElements[6].gamepadNav;
        nav.mode = Navigation.Mode.Explicit;
        nav.selectOnLeft = gridElements[5].GetComponent<Button>();
        nav.selectOnRight = gridElements[7].GetComponent<Button>();
        nav.selectOnUp = gridElements[10].GetComponent<Button>();
        nav.selectOnDown = gridElements[10].GetComponent<Button>();
        gridElements[6].gamepadNav = nav;
        
        nav = gridElements[7].gamepadNav;
        nav.mode = Navigation.Mode.Explicit;
        nav.selectOnLeft = gridElements[6].GetComponent<Button>();
        nav.selectOnRight = gridElements[8].GetComponent<Button>();
        nav.selectOnUp = gridElements[11].GetComponent<Button>();
        nav.selectOnDown = gridElements[11].GetComponent<Button>();
        gridElements[7].gamepadNav = nav;
        
        nav = gridElements[8].gamepadNav;
        nav.mode = Navigation.Mode.Explicit;
        nav.selectOnLeft = gridElements[7].GetComponent<Button>();
        nav.selectOnRight = gridElements[9].GetComponent<Button>();
        nav.selectOnUp = gridElements[4].GetComponent<Button>();
        nav.selectOnDown = gridElements[4].GetComponent<Button>();
        gridElements[8].gamepadNav = nav;
        
        nav = gridElements[9].gamepadNav;
        nav.mode = Navigation.Mode.Explicit;
        nav.selectOnLeft = gridElements[8].GetComponent<Button>();
        nav.selectOnRight = gridElements[10].GetComponent<Button>();
        nav.selectOnUp = gridElements[5].GetComponent<Button>();
        nav.selectOnDown = gridElements[5].GetComponent<Button>();
        gridElements[9].gamepadNav = nav;
        
        nav = gridElements[10].gamepadNav;
        nav.mode = Navigation.Mode.Explicit;
        nav.selectOnLeft = gridElements[9].GetComponent<Button>();
        nav.selectOnRight = gridElements[11].GetComponent<Button>();
        nav.selectOnUp = gridElements[6].GetComponent<Button>();
        nav.selectOnDown = gridElements[6].GetComponent<Button>();
        gridElements[10].gamepadNav = nav;
        
        nav = gridElements[11].gamepadNav;
        nav.mode = Navigation.Mode.Explicit;
        nav.selectOnLeft = gridElements[10].GetComponent<Button>();
        nav.selectOnRight = gridElements[4].GetComponent<Button>();
        nav.selectOnUp = gridElements[7].GetComponent<Button>();
        nav.selectOnDown = gridElements[7].GetComponent<Button>();
        gridElements[11].gamepadNav = nav;
        
        #endregion

    }
    #endregion
}
