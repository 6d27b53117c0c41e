/*
 * Runs a connect-the-dots task panel in which the player selects dots of the current dot group,
 * working through the groups in turn. ClickDot sets currentGroup from currentIndex, then hands the
 * dot to SetNavigation. SetNavigation highlights the dot and its background line, stores it in
 * selectedDot, and links its active neighbours for simulated UI navigation. Update turns keyboard
 * axes into further SetNavigation calls, and FixedUpdate hides any active line under the pointer.
 * HandleTask paints the final dot and schedules a reset, and ResetTask clears all groups and lines
 * and moves currentIndex on cyclically.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Prefabs.UI.Task_Panels.Common;

public partial class ConnectTheDotsChapel : TaskPanel
{
    /*********MAIN Addons**********/
    //Buttons on the scene
    [SerializeField] private DotGroup[] dotGroups;
    //Colors of the buttons always filled in press order
    [SerializeField] private Color[] dotColors;
    //Background Lines always filled in press order
    [SerializeField] private GameObject[] lines;
    //Sound of the task
    [SerializeField] private SfxGroup sfx;
    //Background of the task
    [SerializeField] private RectTransform mainFrame;
    //The Lines that should are required on the actual path
    GameObject[] necessaryLines;
    //The dot which is currently selected
    GameObject selectedDot;
    //The direction in which to check for lines
    int direction;
    //Indicates if the first component was pressed
    bool initial;
    //Indicates that completing the task
    bool completed;
    //The gray color of the dots
    Color clear;
    //Current index where we expecting to start i.e If 0 then the task starts from the first dot and should end with the last dot.
    int currentIndex = 0;
    //The group of dots currently selected for color change
    DotGroup currentGroup;

    [SerializeField] private GamepadTaskHelper gamepadTaskHelper;

    protected override void Awake()
    {
        base.Awake();
        if (necessaryLines == null)
        {
            // One slot fewer than there are dot groups; entries are filled and cleared through
            // AddNecessaryLine and RemoveNecessaryLine, using a dot's DotNumber minus one, and the
            // null check keeps an array that is already assigned.
            necessaryLines = new GameObject[dotGroups.Length - 1];
        }
        // Grey of 207/255 (about 0.81) per channel with full alpha; SetNavigation compares the
        // group's first dot with it and writes it back when a selection is dropped.
        clear = new Color(207/255f,207/255f, 207/255f);
    }

    protected override void OnEnable()
    {
        // Hooks the gamepad helper's layout update to the global gamepad-or-keyboard change event.
        AmongUsClone.AmongUsClone.GamepadOrKeyboardChanged += gamepadTaskHelper.UpdateAfterButtonLayoutChange;
    }

    protected virtual void ResetTask(bool changeIndex = true)
    {
        // Puts every group back to its first dot with image and line hidden, then rebuilds its
        // indexed neighbours.
        for (int i = 0; i < dotGroups.Length; i++)
        {
            dotGroups[i].EnableImage(false);
            dotGroups[i].currentDot = 0;
            dotGroups[i].SetIndex();
            dotGroups[i].EnableLine(false);
        }
        // Recolours the group at currentIndex before the index moves on, so the group just played
        // gets its own colour back.
        for (int i = 0; i < dotGroups[currentIndex].dots.Length; i++)
        {
            dotGroups[currentIndex].dots[i].GetComponent<Image>().color = dotColors[currentIndex];
        }
        for (int i = 0; i < lines.Length; i++)
        {
            lines[i].SetActive(false);
        }
        for (int i = 0; i < necessaryLines.Length; i++)
        {
            necessaryLines[i] = null;
        }
        // With changeIndex the next group is chosen cyclically: with three groups, currentIndex 2
        // becomes 3 and wraps to 0; passing false replays the same group.
        if (changeIndex)
        {
            currentIndex++;
            if (currentIndex >= dotGroups.Length)
                currentIndex = 0;
        }
        // Clears the selection state so the next ClickDot starts a fresh path.
        direction = 0;
        initial = false;
        selectedDot = null;
    }

    private void Update()
    {
        // Axis input drives selection only while KeyboardNavigation is on.
        if (!KeyboardNavigation) return;

        // One direction is handled per frame, checked up, down, right, left in that order; the
        // Selectable passes through Unity's object-to-bool conversion, so a missing neighbour
        // sends enable false with a null dot, which takes SetNavigation's clearing branch.
        if (Input.GetAxis("Vertical") > 0)
        {
            Navigation nav = SimulateNavigationUI.FindSelectableOnUp(CurrentInteractableElement);
            SetNavigation(nav.selectOnUp, nav.selectOnUp ? nav.selectOnUp.gameObject : null);
        }
        else if (Input.GetAxis("Vertical") < 0)
        {
            Navigation nav = SimulateNavigationUI.FindSelectableOnDown(CurrentInteractableElement);
            SetNavigation(nav.selectOnDown, nav.selectOnDown ? nav.selectOnDown.gameObject : null);
        }
        else if (Input.GetAxis("Horizontal") > 0)
        {
            Navigation nav = SimulateNavigationUI.FindSelectableOnRight(CurrentInteractableElement);
            SetNavigation(nav.selectOnRight, nav.selectOnRight ? nav.selectOnRight.gameObject : null);
        }
        else if (Input.GetAxis("Horizontal") < 0)
        {
            Navigation nav = SimulateNavigationUI.FindSelectableOnLeft(CurrentInteractableElement);
            SetNavigation(nav.selectOnLeft, nav.selectOnLeft ? nav.selectOnLeft.gameObject : null);
        }
    }

    //Disables lines
    private void FixedUpdate()
    {
        // Hides any active line that the pointer touches: four points 0.02 units above, below,
        // left and right of the mouse position are mapped into the line's local space and tested
        // against its rect.
        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i] != null && lines[i].activeSelf)
            {
                Vector3 mousePos = Input.mousePosition;
                float radius = 0.02f;
                Vector2 lineUp = new Vector2(mousePos.x, mousePos.y + radius);
                Vector2 lineDown = new Vector2(mousePos.x, mousePos.y - radius);
                Vector2 lineLeft = new Vector2(mousePos.x - radius, mousePos.y );
                Vector2 lineRight = new Vector2(mousePos.x + radius, mousePos.y );

                RectTransform transform = lines[i].GetComponent<RectTransform>();

                if (transform.rect.Contains(transform.InverseTransformPoint(lineUp)) ||
                    transform.rect.Contains(transform.InverseTransformPoint(lineDown)) ||
                    transform.rect.Contains(transform.InverseTransformPoint(lineLeft)) ||
                    transform.rect.Contains(transform.InverseTransformPoint(lineRight)))
                {
                    lines[i].SetActive(false);
                }
            }
        }
    }

    //Enable Line if line is found
    private void EnableLine()
    {
        foreach (DotGroup item in dotGroups)
        {
            int length = item.GetNextDots();
            for (int i = 0; i < length; i++)
            {
                // Maps neighbour slot i to a direction code: 0→0, 1→1, 2→3, 3 and above→2;
                // SetNavigation reads codes 0, 1, 2, 3 as Left, Right, Up, Down.
                int x = i < 2 ? i : i == 2 ? 3 : 2;

                // Codes exactly two apart from direction are skipped; with direction 0, slot 3
                // (code 2) is skipped.
                if (x - direction == 2 || x - direction == -2)
                {
                    continue;
                }
                else if (x - direction == -1 || x - direction == 3)
                {
                    if (item.indexedDots[i].isActiveAndEnabled)
                    {
                        // A neighbour under the same parent as the group's dots is shown directly;
                        // otherwise only slot 0 or 1 is shown, and in this branch slots 2 and up
                        // fall back to slot 1.
                        if (selectedDot.transform.parent == item.dots[0].transform.parent)
                        {
                            item.indexedDots[i].gameObject.SetActive(true);
                        }
                        else
                        {
                            item.indexedDots[i == 0 ? 0 : 1].gameObject.SetActive(true);
                        }
                    }
                }
                else
                {
                    if (item.indexedDots[i].isActiveAndEnabled)
                    {
                        if (selectedDot.transform.parent == item.dots[0].transform.parent)
                        {
                            item.indexedDots[i].gameObject.SetActive(true);
                        }
                        else
                        {
                            // Here slots other than 1 fall back to slot 0, the mirror of the
                            // branch above.
                            item.indexedDots[i == 1 ? 1 : 0].gameObject.SetActive(true);
                        }
                    }
                }
            }
        }
    }

    //Implement Dot Groups
    private void UpdateDots()
    {
        Debug.Log("CurrentDot " + selectedDot.GetComponent<ChapelData>().DotNumber);
        RemoveNecessaryLine(selectedDot.GetComponent<ChapelData>().DotNumber - 1);
        selectedDot.GetComponent<Image>().color = dotColors[currentIndex];
        selectedDot = null;
        EnableLine();

        Debug.Log("Completed " + completed);

        // Every group recomputes its indexed neighbours after the colour change.
        for (int i = 0; i < dotGroups.Length; i++)
        {
            dotGroups[i].SetIndex();
        }
    }

    public void ClickDot(GameObject dot)
    {
        // Clicks are ignored once the last background line is shown in the hierarchy.
        if (lines[lines.Length - 1].activeInHierarchy)
        {
            return;
        }
        // The group is taken from currentIndex only while currentGroup is null; later index
        // changes do not replace it here.
        if (currentGroup == null)
        {
            currentGroup = dotGroups[currentIndex];
        }
        // With no dot selected yet, the chapel's dots are enabled; SetNavigation disables them
        // again once a dot is selected.
        if (selectedDot == null)
        {
            EnableDotsInChapel(true);
        }
        SetNavigation(true, dot);
    }

    public void HandleTask(GameObject dot)
    {
        // Records the final dot's line, paints the dot in the current group's colour, shows the
        // group's image and line, and leaves the reset to the DelayResetTask coroutine.
        AddNecessaryLine(dot.GetComponent<ChapelData>().DotNumber - 1);
        dot.GetComponent<Image>().color = dotColors[currentIndex];

        currentGroup.EnableImage(true);
        currentGroup.EnableLine(true);

        StartCoroutine(DelayResetTask());
    }


    private void SetNavigation(bool enable, GameObject dot)
    {
        // The selection branch runs when enable is set and either the group's first dot is still
        // grey or a dot was passed; otherwise the else branch drops the selection.
        if (enable && (currentGroup.dots[0].GetComponent<Image>().color == clear || dot != null))
        {
            // dotColors[2] is the highlight for a selected dot and its line, so dotColors needs at
            // least three entries, and lines needs an entry at currentGroup.currentDot.
            dot.GetComponent<Image>().color = dotColors[2];
            lines[currentGroup.currentDot].SetActive(true);
            lines[currentGroup.currentDot].GetComponent<Image>().color = dotColors[2];

            EnableDotsInChapel(false);

            selectedDot = dot;
            // RemoveSibling receives the zero-based position of the selected dot.
            RemoveSibling(selectedDot.GetComponent<ChapelData>().DotNumber - 1);
            CurrentInteractableElement = selectedDot;
            // Links each active neighbour to the selected dot in the matching direction, except
            // codes two apart from direction.
            int length = currentGroup.GetNextDots();
            for (int i = 0; i < length; i++)
            {
                if (currentGroup.indexedDots[i].gameObject.activeInHierarchy)
                {
                    int x = i < 2 ? i : i == 2 ? 3 : 2;
                    if (x - direction != 2 && x - direction != -2)
                    {
                        if (selectedDot.transform.parent == currentGroup.dots[0].transform.parent)
                        {
                            SimulateNavigationUI.Set(selectedDot, currentGroup.indexedDots[i].gameObject, x == 0 ? Direction.Left
                                : x == 1 ? Direction.Right : x == 2 ? Direction.Up : Direction.Down);
                        }
                        else
                        {
                            // For a neighbour outside the selected dot's parent, slot k (0 for i
                            // 0, else 1) is replaced by the first child of sibling 1 - k under
                            // that neighbour's parent; for i 2, k is 1 and the target is
                            // parent.GetChild(0).GetChild(0).
                            SimulateNavigationUI.Set(selectedDot, currentGroup.indexedDots[i == 0 ? 0 : 1].transform.parent.GetChild(1 - (i == 0 ? 0 : 1)).GetChild(0).gameObject, 
                                x == 0 ? Direction.Left
                                : x == 1 ? Direction.Right : x == 2 ? Direction.Up : Direction.Down);
                        }
                    }
                }
            }
        }
        else
        {
            // Clearing branch: the first dot and the selected dot go back to grey, the current
            // line is hidden and the selection is dropped.
            currentGroup.dots[0].GetComponent<Image>().color = clear;
            selectedDot.GetComponent<Image>().color = clear;
            lines[currentGroup.currentDot].SetActive(false);

            selectedDot = null;
        }
    }
}
