/*
 * Shows the selectable maps as a carousel of three slots: the previous, current and next map
 * around the base class's selected index, wrapping at both ends of the list. An arrow or side-slot
 * click moves the index one step and starts the scroll animation. The slots are redrawn only when
 * FinishedMoving is called, which also clears isMoving and raises OnMapScroll. The play button
 * launches the map at the current index through the base SelectMap.
 */
using System;
using UI.GUI;
using UnityEngine;
using UnityEngine.UI;

public partial class MapSelectionScrollHandler : MapSelectionHandler
{
    /// <summary>
    /// Raised from FinishedMoving with the direction passed to it.
    /// </summary>
    public event Action<bool> OnMapScroll;

    [Separator("Map Scroll", true)]
    public Handlers.MenuSceneHandlers.MapSelectionScrollElement[] scrollElements;

    /// <summary>
    /// Driven by the integer "direction" and by the "move" or "reverse" triggers set in MoveMaps.
    /// </summary>
    public Animator scrollAnimator;

    /// <summary>
    /// Arrow 0 scrolls left; every other arrow scrolls right.
    /// </summary>
    public GameObject[] arrows;

    /// <summary>
    /// True from MoveMaps until FinishedMoving; read through isMovingMaps.
    /// </summary>
    private bool isMoving;

    protected override void Awake()
    {
        base.Awake();

        playButton.onClick.AddListener(() => SelectMap());

        for (int i = 0; i < arrows.Length; ++i)
        {
            // Copied so that each listener keeps its own arrow index rather than the shared loop
            // variable.
            var index = i;
            arrows[i].GetComponent<Button>().onClick.AddListener(() => MoveMaps(index == 0));
        }
    }
    #region Bubbles
public override void UpdateBubbles()
    {
        // Slot 0 shows the previous map, slot 1 the current one with its details, and slot 2 the
        // next; with a single map all three show it.
        for (int i = 0; i < 3; ++i)
        {
            switch (i)
            {
                case 0:
                {
                    #region left
                    // Wraps backwards: with five maps and index 0 this is map 4.
                    int _iIndexLeft = _usableBubbleIndex == 0 ? _usableBubbles.Count - 1 : _usableBubbleIndex - 1;
                    
                    scrollElements[i].isOnline = false;

                    scrollElements[i].isLocked = !IsUsable(_usableBubbles[_iIndexLeft]);

                    if (scrollElements[i].isLocked)
                    {
                        scrollElements[i].textMeshProComingSoon.SetText(TraductionKeysUI.GLOBAL_COMINGSOON);
                        scrollElements[i].MapImage.color = disabled;
                        scrollElements[i].lockScreen.SetActive(true);
                        scrollElements[i].lockScreenHandler.SetMapToUnlock(_usableBubbles[_iIndexLeft]);
                        scrollElements[i].lockText.SetText(FirebaseManager.isConnected ? TraductionKeysUI.MENU_EARLY_ACCESS_REMAIN : TraductionKeysUI.MENU_LOCKED_REMAIN);
                    }
                    else
                    {
                        scrollElements[i].lockScreen.SetActive(false);
                        scrollElements[i].MapImage.color = Color.white;
                    }
                    
                    scrollElements[i].MapImage.sprite = _usableBubbles[_iIndexLeft].image;
                    scrollElements[i].TextMp.SetText(_usableBubbles[_iIndexLeft].title);
                    
                    #endregion
                } break;
                case 1:
                {
                    #region middle
                    scrollElements[i].isOnline = false;

                    scrollElements[i].isLocked = !IsUsable(_usableBubbles[_usableBubbleIndex]);
                    
                    if (scrollElements[i].isLocked)
                    {
                        scrollElements[i].textMeshProComingSoon.SetText(TraductionKeysUI.GLOBAL_COMINGSOON);
                        scrollElements[i].MapImage.color = disabled;
                        scrollElements[i].lockScreen.SetActive(true);
                        scrollElements[i].lockScreenHandler.SetMapToUnlock(_usableBubbles[_usableBubbleIndex]);
                        scrollElements[i].lockText.SetText(FirebaseManager.isConnected ? TraductionKeysUI.MENU_EARLY_ACCESS_REMAIN : TraductionKeysUI.MENU_LOCKED_REMAIN);
                    }
                    else
                    {
                        scrollElements[i].lockScreen.SetActive(false);
                        scrollElements[i].MapImage.color = Color.white;
                    }
                    // Overrides the lock overlay set just above: the current slot shows it only
                    // for a locked map while Firebase isn't connected.
                    scrollElements[i].lockScreen.SetActive(scrollElements[i].isLocked && !FirebaseManager.isConnected);
                    scrollElements[i].MapImage.sprite = _usableBubbles[_usableBubbleIndex].image;
                    scrollElements[i].TextMp.SetText(_usableBubbles[_usableBubbleIndex].title);
                    scrollElements[i].titleMapDescriptionLocked.SetText(_usableBubbles[_usableBubbleIndex].title);
                    scrollElements[i].textMeshProMapDescriptionLocked.SetText(_usableBubbles[_usableBubbleIndex].Description);
                    
                    scrollElements[i].textMeshProMapDescriptionText.SetText(TraductionKeysUI.MENU_MAPSELECTION_MAPDETAILS_DESCRIPTION);
                    scrollElements[i].MapDescription.SetActive(false);
                    
                    scrollElements[i].textMeshProMapFeaturesText.SetText(TraductionKeysUI.MENU_MAPSELECTION_MAPDETAILS_FEATURES);
                    // Joins the texts of all features with dashes, e.g. three features give "A - B
                    // - C".
                    scrollElements[i].textMeshProMapFeaturesDescription.SetText(string.Join(" - ", _usableBubbles[_usableBubbleIndex].mapFeatures.ConvertAll(f => f.getFetureAsText())));
                    
                    scrollElements[i].textMeshProMapRecommendedNumberPlayerText.SetText(TraductionKeysUI.MENU_MAPSELECTION_MAPDETAILS_RECOMMENDEDNUMBEROFPLAYERS);
                    scrollElements[i].textMeshProMapRecommendedNumberPlayerDescription.SetText(_usableBubbles[_usableBubbleIndex].GetNumberOfPlayersRecommended());
                    // Game designer request to turn off the map details on all the bubbles when selecting maps (for now)
                    scrollElements[i].MapDetail.SetActive(false);
                    #endregion
                }
                    break;
                case 2:
                {
                    #region right
                    // Wraps forwards: with five maps and index 4 this is map 0.
                    int _iIndexRight = _usableBubbleIndex == _usableBubbles.Count - 1 ? 0 : _usableBubbleIndex + 1;
                    
                    scrollElements[i].isOnline = false;

                    scrollElements[i].isLocked = !IsUsable(_usableBubbles[_iIndexRight]);
                    // Game designer request to turn off the lock when selecting maps (for now)
                    
                    if (scrollElements[i].isLocked && !FirebaseManager.isConnected)
                    {
                        scrollElements[i].textMeshProComingSoon.SetText(TraductionKeysUI.GLOBAL_COMINGSOON);
                        scrollElements[i].MapImage.color = disabled;
                        scrollElements[i].lockScreen.SetActive(true);
                        scrollElements[i].lockScreenHandler.SetMapToUnlock(_usableBubbles[_iIndexRight]);
                        // Replaces the coming-soon text set a few lines above, so the right slot
                        // ends up showing MENU_LOCKED_ANYTIME.
                        scrollElements[i].textMeshProComingSoon.SetText(TraductionKeysUI.MENU_LOCKED_ANYTIME);
                        scrollElements[i].lockText.SetText(FirebaseManager.isConnected ? TraductionKeysUI.MENU_EARLY_ACCESS_REMAIN : TraductionKeysUI.MENU_LOCKED_REMAIN);
                    }
                    else
                    {
                        scrollElements[i].lockScreen.SetActive(false);
                        scrollElements[i].MapImage.color = Color.white;
                    }
                    
                    scrollElements[i].MapImage.sprite = _usableBubbles[_iIndexRight].image;
                    scrollElements[i].TextMp.SetText(_usableBubbles[_iIndexRight].title);
                    
                    #endregion
                } break;
            }
        }
    }

    public override void ClickBubble(byte index)
    {
        // Slot 0 scrolls left; any other slot, the middle one included, scrolls right.
        MoveMaps(index == 0);
    }

    public void MoveMaps(bool left)
    {
        // Disabling Map details when performing red camera effect
        for (int i = 0; i < 3; ++i)
        scrollElements[i].MapDetail.SetActive(false);
        
        // The index changes at once while the slots keep their old maps until FinishedMoving, so
        // SelectMap during the animation already uses the new map.
        isMoving = true;

        // Left adds 1 to the index and right subtracts 1; e.g. with five maps, moving right from 0
        // gives Modulo(-1) = 4.
        var moveDirection = left ? 1 : -1;
        _usableBubbleIndex = Modulo(_usableBubbleIndex + moveDirection);

        scrollAnimator.SetInteger("direction", moveDirection);

        // From Idle the "move" trigger starts a scroll; in any other state "reverse" is triggered
        // instead.
        if (scrollAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            scrollAnimator.SetTrigger("move");
        else scrollAnimator.SetTrigger("reverse");
    }

    public void FinishedMoving(bool left)
    {
        isMoving = false;
        // The redraw happens here rather than in MoveMaps, so the slots change only once this is
        // called.
        UpdateBubbles();
        OnMapScroll?.Invoke(left);
    }

    private int Modulo(int index)
    {
        // C#'s % keeps the sign of a negative input, so the count is added before the second
        // modulo: with five maps, -1 gives (-1 + 5) % 5 = 4.
        return (index % _usableBubbles.Count + _usableBubbles.Count) % _usableBubbles.Count;
    }

    public bool isMovingMaps()
    {
        return isMoving;
    }
    #endregion
}
