/*
 * Runs a drag puzzle in which rolled scrolls are dropped on triggers, and each slot must end
 * locked to the trigger whose index equals its recorded sprite index. OnEnable shuffles the
 * sprites and resets five state arrays, all sized by the forward scroll count; some of these are
 * read with scroll indices in one place and with trigger indices in another. Each frame, Update
 * lets every trigger veto the mouse-up release. A grab goes through GrabScroll and PickupScroll,
 * and ReleaseScroll rebuilds occupancy, settles locks and calls CheckWin, which snaps scrolls into
 * place and ends the minigame on a win.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utilities;
using UnityEngine.UI;
using Prefabs.UI.Task_Panels.Common;

public partial class SortScrolls : DraggableTaskPanel, GamepadCursor.IGamepadPickup {
    [SerializeField]
    private Image[] forwardScrolls;
    [SerializeField]
    private Image[] scrolls;

    [SerializeField]
    private Sprite[] forwardScrollSprites;
    [SerializeField]
    private Sprite[] scrollSprites;

    [SerializeField]
    private RectTransform[] dragTriggers;
    [SerializeField]
    private RectTransform[] unrolledScrollMasks;
    [SerializeField]
    private Image[] unrolledScrolls;
    /// <summary>
    /// Half-size of the square box around a trigger inside which CheckWin treats a forward scroll
    /// as in place; the rolled scroll uses it horizontally, with a fixed 80 vertically.
    /// </summary>
    [SerializeField]
    private float lockDistance;

    [SerializeField]
    private SfxGroup sfx;


    // Runtime Variables for Draggable Items
    private DraggableItem scrollItem;
    /// <summary>
    /// Null while nothing is held; PickupScroll sets it and ReleaseScroll clears it, and
    /// HandleTriggerBehavior records a lock only while it is set.
    /// </summary>
    private Image heldScroll;
    private int heldScrollIndex;
    
    // State Tracking
    private bool[] scrollsGlowing;
    /// <summary>
    /// For each slot, the position of that slot's sprite in the shuffled forward sprite array;
    /// CheckWin requires each slot to be locked to the trigger with this index.
    /// </summary>
    private int[] scrollsSpriteIndex;
    /// <summary>
    /// The trigger index each scroll is locked to, or -1 when it is unlocked; HandleTriggerBehavior
    /// also reads this array with a trigger index.
    /// </summary>
    private int[] scrollsLockedToTriggerIndex;
    /// <summary>
    /// Set when ReleaseScroll locks a glowing scroll to the trigger with its own index; while it is
    /// set, GrabScroll picks up the scroll at the locked trigger's index instead.
    /// </summary>
    private bool[] scrollsRightLockedToTrigger;
    private bool[] triggersOccupied;

    protected override void Awake() {
        base.Awake();
    }

    protected override void OnEnable() {
        base.OnEnable();

        // Reset runtime variables
        heldScroll = null;
        heldScrollIndex = -1;
        
        // Reset Panel
        scrollsGlowing = new bool[forwardScrolls.Length];

        scrollsSpriteIndex = new int[forwardScrolls.Length];
        // Both sprite arrays are shuffled before the slots take their sprites, so each slot takes
        // its own entry. The forward sprites are reshuffled as a whole until no slot's sprite
        // index equals its own position. This loop never ends if the sprite array has length 1.
        scrollSprites = this.KnuthShuffle(scrollSprites);
        for (bool matchesSpot = true; matchesSpot; ) {
            forwardScrollSprites = this.KnuthShuffle(forwardScrollSprites);
            matchesSpot = false;
            for (int i = 0; i < forwardScrolls.Length; i++) {
                for (int j = 0; j < forwardScrollSprites.Length; j++) {
                    if (forwardScrolls[i].sprite == forwardScrollSprites[j]) {
                        scrollsSpriteIndex[i] = j;
                        if (scrollsSpriteIndex[i] % forwardScrollSprites.Length == i) {
                            Log.Debug("Attempted scroll shuffle matches spot " + (i + 1) + ".");
                            matchesSpot = true;
                        }
                        break;
                    }
                }
            }
        }
        for (int i = 0; i < forwardScrolls.Length; i++) {
            // The pivot is read before the sprite is assigned and written back afterwards, so the
            // new sprite leaves it as it was.
            Vector2 pivot = forwardScrolls[i].rectTransform.pivot;
            forwardScrolls[i].sprite = forwardScrollSprites[i];
            scrolls[i].sprite = scrollSprites[i];
            scrollsGlowing[i] = false;

            forwardScrolls[i].rectTransform.pivot = pivot;

            // Parks the forward scroll 100 units left of its mask's left edge, level with the
            // mask: a mask at x 400 with width 300 puts it at x 150.
            forwardScrolls[i].transform.localPosition = new Vector3(
                unrolledScrollMasks[i].localPosition.x - unrolledScrollMasks[i].sizeDelta.x / 2f - 100f,
                unrolledScrollMasks[i].localPosition.y,
                0f
            );

            unrolledScrolls[i].sprite = forwardScrolls[i].sprite;
        }
        
        scrollsLockedToTriggerIndex = new int[forwardScrolls.Length];
        for (int i = 0; i < scrollsLockedToTriggerIndex.Length; i++) {
            scrollsLockedToTriggerIndex[i] = -1;
        }

        scrollsRightLockedToTrigger = new bool[forwardScrolls.Length];

        triggersOccupied = new bool[forwardScrolls.Length];
    }

    private void OnDisable() {
        base.ResetScene();
    }

    private void Update() {
        bool shouldRelease = true;

        base.UpdateHitState();

        // Any trigger that clears shouldRelease keeps it cleared for the rest of this loop.
        for (int i = 0; i < dragTriggers.Length; i++) {
            bool triggerShouldRelease;
            this.HandleTriggerBehavior(dragTriggers[i], i, out triggerShouldRelease);
            shouldRelease &= triggerShouldRelease;
        }

        // The mouse-up drops the grab only when no trigger vetoed it, so a scroll held over a
        // trigger stays grabbed through the release.
        if (Input.GetMouseButtonUp(0) && shouldRelease) {
            this.hitItem = null;
            this.grabbedItem = null;
            this.sfx.StopSound(1);
        }
    }

    /// <summary>
    /// Tests one trigger against the pointer; the glow flag is indexed by trigger, so the state
    /// arrays must be at least as long as dragTriggers.
    /// </summary>
    private void HandleTriggerBehavior(RectTransform trigger, int index, out bool shouldRelease) {
        shouldRelease = true;

        if (RectTransformUtility.RectangleContainsScreenPoint(trigger, Input.mousePosition)) {
            // Over a trigger with a scroll in hand, the held scroll is recorded as locked to this
            // trigger, the trigger glows and the release is vetoed.
            if (heldScroll != null) {
                scrollsLockedToTriggerIndex[heldScrollIndex] = index;
                scrollsGlowing[index] = true;
                shouldRelease = false;
            }

            // The lock array is read here with the trigger index, so a glowing trigger snaps when
            // the scroll with that same index has no lock.
            if (scrollsGlowing[index] && scrollsLockedToTriggerIndex[index] == -1) {
                this.SnapScroll(index);
            }
        } else if (scrollsGlowing[index] && heldScrollIndex != index) {
            scrollsGlowing[index] = false;
        }
    }

    /// <summary>
    /// Rearranges the scroll positions when a glowing trigger snaps, then schedules a release on
    /// the current draggable item.
    /// </summary>
    private void SnapScroll(int triggerIndex) {
        int scrollIndex = -1;
        int indexLeftToRight = 1;

        // Exchanges only x values, so the rolled scrolls end in descending x order by array index:
        // x values 10, 30, 20 become 30, 20, 10, while each scroll keeps its own y.
        for (int i = 0; i < scrolls.Length; i++) {
            if (i == scrolls.Length - 1) {
                break;
            }

            for (int j = i + 1; j < scrolls.Length; j++) {
                if (scrolls[i].transform.localPosition.x < scrolls[j].transform.localPosition.x) {
                    float temp = scrolls[i].transform.localPosition.x;
                    scrolls[i].transform.localPosition = new Vector3(
                        scrolls[j].transform.localPosition.x,
                        scrolls[i].transform.localPosition.y,
                        0f
                    );
                    scrolls[j].transform.localPosition = new Vector3(
                        temp,
                        scrolls[j].transform.localPosition.y,
                        0f
                    );
                }
            }
        }

        // Five trigger indices are listed, and the chosen trigger is moved to the end, which is
        // the entry the search below tests.
        List<int> indicies = new List<int>() {
            0, 1, 2, 3, 4
        };

        // scrollIndex is the first scroll whose sprite index equals the trigger; with no match it
        // stays -1.
        for (int i = 0; i < scrolls.Length; i++) {
            if (scrollsSpriteIndex[i] == triggerIndex) {
                scrollIndex = i;
                break;
            }
        }

        indicies.Remove(triggerIndex);
        indicies.Add(triggerIndex);

        Log.Debug("Deque of drag triggers currently " + string.Join(", ", indicies) + " (most prioritized is leftmost).");

        bool found = false;
        // Each pass looks for a rolled scroll whose x exactly equals that of the forward scroll at
        // the deque's last entry; a hit sets the 1-based slot and pops that entry, and a miss
        // drops the front entry and retries.
        while (indicies.Count > 0) {
            for (int i = 0; i < scrolls.Length; i++) {
                if (scrolls[i].transform.localPosition.x == forwardScrolls[indicies[indicies.Count - 1]].transform.localPosition.x) {
                    indexLeftToRight = i + 1;
                    indicies.RemoveAt(indicies.Count - 1);
                    found = true;
                    break;
                }
            }

            if (found)
                break;

            indicies.RemoveAt(0);
        }

        // The slot found above takes the matched scroll's position, then each later slot takes its
        // successor's position, moving every position one index lower.
        forwardScrolls[indexLeftToRight - 1].transform.localPosition = forwardScrolls[scrollIndex].transform.localPosition;
        scrolls[indexLeftToRight - 1].transform.localPosition = scrolls[scrollIndex].transform.localPosition;

        for (int i = indexLeftToRight - 1; i + 1 < forwardScrolls.Length; i++) {
            forwardScrolls[i].transform.localPosition = new Vector3(
                forwardScrolls[i + 1].transform.localPosition.x,
                forwardScrolls[i + 1].transform.localPosition.y,
                0f
            );

            scrolls[i].transform.localPosition = new Vector3(
                scrolls[i + 1].transform.localPosition.x,
                scrolls[i + 1].transform.localPosition.y,
                0f
            );
        }

        // The last forward and rolled scrolls are parked beside the mask named by the deque's
        // remaining last entry, using the same 100-unit offset as OnEnable.
        forwardScrolls[forwardScrolls.Length - 1].transform.localPosition = new Vector3(
            unrolledScrollMasks[indicies[indicies.Count - 1]].localPosition.x - unrolledScrollMasks[indicies[indicies.Count - 1]].sizeDelta.x / 2f - 100f,
            unrolledScrollMasks[indicies[indicies.Count - 1]].localPosition.y,
            0f
        );

        scrolls[scrolls.Length - 1].transform.localPosition = new Vector3(
            unrolledScrollMasks[indicies[indicies.Count - 1]].localPosition.x - unrolledScrollMasks[indicies[indicies.Count - 1]].sizeDelta.x / 2f - 100f,
            unrolledScrollMasks[indicies[indicies.Count - 1]].localPosition.y,
            0f
        );
        
        // Invoke with a zero delay schedules OnRelease by name on the item instead of calling it
        // here.
        this.scrollItem.Invoke("OnRelease", 0f);
    }

    private void UpdateScrollSprite(Image scrollImage, int spriteIndex) {
        scrollImage.sprite = forwardScrollSprites[spriteIndex];
    }

    public void ClickScroll(int index) {
        if (grabbedItem == null) {
            this.ReleaseScroll();

            sfx.PlaySound(0);
        }
    }

    public void GrabScroll(int index) {
        // A scroll right-locked to an occupied trigger passes the grab to the scroll whose index
        // equals that trigger and drops the flag; otherwise the clicked scroll is unlocked, loses
        // its glow and is picked up.
        if (scrollsRightLockedToTrigger[index] && scrollsLockedToTriggerIndex[index] >= 0 && triggersOccupied[scrollsLockedToTriggerIndex[index]]) {
            PickupScroll(scrollsLockedToTriggerIndex[index]);
            scrollsRightLockedToTrigger[index] = false;
        } else {
            scrollsLockedToTriggerIndex[index] = -1;
            scrollsGlowing[index] = false;
            PickupScroll(index);
        }

        this.sfx.StartSound(1);
    }

    private void PickupScroll(int index) {
        // Taking a new scroll while one is held first clears the base grab state and schedules
        // OnRelease on the old item.
        if (heldScroll != null) {
            grabbedItem = null;
            hitItem = null;
            Log.Debug("Conflict gamepad grab confirmed (releasing a grabbed object).");
            this.scrollItem.Invoke("OnRelease", 0f);
        }

        heldScroll = scrolls[index];
        scrollItem = heldScroll.GetComponent<DraggableItem>();
        heldScrollIndex = index;

        this.UpdateFullScrollRender();
    }

    public void ReleaseScroll() {
        bool wouldOverlap = false;

        // Occupancy is rebuilt from scratch, so every trigger that some scroll is locked to counts
        // as occupied.
        triggersOccupied = new bool[forwardScrolls.Length];

        foreach (int index in scrollsLockedToTriggerIndex) {
            if (index >= 0)
                triggersOccupied[index] = true;
        }

        // Any lock entry naming a trigger that is still marked occupied and differs from the held
        // scroll's trigger clears the held scroll's lock and the glow on both triggers, and flags
        // an overlap; the held scroll's own entry instead frees its trigger. Example: with the
        // held scroll locked to 1 and another scroll locked to 0, the result is an overlap and the
        // held scroll is left at -1.
        foreach (int index in scrollsLockedToTriggerIndex) {
            if (index < 0)
                continue;

            if (triggersOccupied[index] && scrollsLockedToTriggerIndex[heldScrollIndex] != index) {
                scrollsGlowing[index] = false;
                if (scrollsLockedToTriggerIndex[heldScrollIndex] >= 0)
                    scrollsGlowing[scrollsLockedToTriggerIndex[heldScrollIndex]] = false;
                scrollsLockedToTriggerIndex[heldScrollIndex] = -1;
                wouldOverlap = true;
            } else if (scrollsLockedToTriggerIndex[heldScrollIndex] == index) {
                triggersOccupied[index] = false;
            }
        }

        heldScroll = null;
        heldScrollIndex = -1;

        // Each glowing, unlocked index becomes locked and right-locked to the trigger with the
        // same index; after an overlap every glow is then cleared, though the new locks stay.
        for (int i = 0; i < scrollsGlowing.Length; i++) {
            if (scrollsGlowing[i] && scrollsLockedToTriggerIndex[i] < 0) {
                scrollsLockedToTriggerIndex[i] = i;
                scrollsRightLockedToTrigger[i] = true;
                triggersOccupied[i] = true;
            }

            if (wouldOverlap && scrollsGlowing[i]) {
                scrollsGlowing[i] = false;
            }
        }

        bool shouldRelease = true;
        this.CheckWin(ref shouldRelease);

        this.UpdateFullScrollRender();

        sfx.PlaySound(2);
    }

    /// <summary>
    /// Inclusive box test centred on the origin, with area giving the half-sizes: (5, -3) lies
    /// inside (10, 10), and (11, 0) does not.
    /// </summary>
    private bool PointInsideAreaAroundOrigin(Vector2 point, Vector2 area) {
        return point.x >= -area.x && point.x <= area.x && point.y >= -area.y && point.y <= area.y;
    }

    /// <summary>
    /// A win needs every slot locked to the trigger equal to its sprite index; slots near their
    /// trigger, where that trigger maps back to them, are also snapped to the trigger's x.
    /// </summary>
    private void CheckWin(ref bool shouldRelease) {
        bool didWin = true;

        for (int i = 0; i < forwardScrolls.Length; i++) {
            RectTransform forwardRect = forwardScrolls[i].rectTransform;
            RectTransform scrollRect = scrolls[i].rectTransform;

            if (scrollsLockedToTriggerIndex[i] < 0) {
                didWin = false;
                continue;
            }

            if (scrollsSpriteIndex[i] != scrollsLockedToTriggerIndex[i]) {
                didWin = false;
            }

            // Positions are in world space; the Vector3 differences drop z when passed as Vector2,
            // and the rolled scroll may sit up to 80 units off vertically.
            if ((
                this.PointInsideAreaAroundOrigin(forwardRect.position - dragTriggers[scrollsLockedToTriggerIndex[i]].position, new Vector2(lockDistance, lockDistance)) &&
                this.PointInsideAreaAroundOrigin(scrollRect.position - dragTriggers[scrollsLockedToTriggerIndex[i]].position, new Vector2(lockDistance, 80f))
            ) && scrollsLockedToTriggerIndex[scrollsLockedToTriggerIndex[i]] == i) {
                if (heldScroll == null || heldScroll != forwardRect) {
                    scrollRect.transform.position = new Vector3(
                        dragTriggers[scrollsLockedToTriggerIndex[i]].transform.position.x,
                        scrollRect.transform.position.y,
                        0f
                    );
                    forwardRect.transform.position = new Vector3(
                        dragTriggers[scrollsLockedToTriggerIndex[i]].transform.position.x,
                        forwardRect.transform.position.y,
                        0f
                    );
                }

                if (heldScroll != null && heldScroll == forwardRect) {
                    if (this.PointInsideAreaAroundOrigin(heldScroll.rectTransform.position - dragTriggers[heldScrollIndex].position, new Vector2(lockDistance, lockDistance))) {
                        this.scrollItem.Invoke("OnRelease", 0f);
                        shouldRelease = false;
                    }
                }
            }
        }

        // Sound 3 plays and the minigame ends as won; with no slots the loop is skipped and this
        // runs at once.
        if (didWin) {
            this.sfx.PlaySound(3);

            MinigameManager.instance.EndMinigame(true);
        }
    }

    public void OnGamepadPickupValid(System.Action<bool> callback) {
        Log.Debug("Gamepad is attempting to grab a scroll.");
        StartCoroutine(OnGamepadPickupValidDelay(callback));
    }

    public IEnumerator OnGamepadPickupValidDelay(System.Action<bool> callback) {
        yield return new WaitForSeconds(.1f);
        
        this.OnGrabScroll();
        callback(true);
    }

    /// <summary>
    /// A gamepad drop runs the same ReleaseScroll path, then clears the gamepad override callback
    /// on the minigame manager.
    /// </summary>
    public void OnGamepadDrop() {
        Log.Debug("Gamepad dropped -> release item.");
        this.ReleaseScroll();
        MinigameManager.instance.SetGamepadOverrideCallback(null);
    }
}
