using Prefabs.UI.Task_Panels.Common;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Panel where the player drags a supply onto a briefcase trigger. With a mouse it toggles the
/// DraggableTaskPanel base each frame; with a gamepad it drives the same grab and release from the
/// gamepad cursor.
/// </summary>
public partial class GrabMedicalSupplies_IO : DraggableTaskPanel, GamepadCursor.IGamepadCursor, GamepadCursor.IGamepadCursorUpdate
{
    [System.Serializable]
    class MedicalSupply
    {
        public Image supplyObj;
        /// <summary>
        /// Indexed by (int)stationIdentity, so each supply needs one entry for every station value
        /// that can be used.
        /// </summary>
        public SupplyTransform[] supplyTransform;
    }

    [System.Serializable]
    class SupplyTransform
    {
        public Vector2 supplyPosition;
        public Vector3 supplyScale;
    }

    public class RectTransformComparer : IComparer<RectTransform>
    {
        // Higher supplies come first.
        public int Compare(RectTransform a, RectTransform b)
        {
            // Compares b with a, so the sort is descending by local y and the topmost supply comes
            // first.
            return b.localPosition.y.CompareTo(a.localPosition.y);
        }
    }

    [SerializeField]
    private RectTransform suppliesParent, draggingParent;
    [SerializeField]
    private GameObject poofPrefab;
    [SerializeField]
    private MedicalSupply[] supplies;
    [SerializeField]
    private List<RectTransform> supplyRects;
    [SerializeField]
    private SfxGroup sfx;
    [SerializeField]
    private Sprite unhighlightedSupplySprite;
    [SerializeField]
    private RectOffset limitCanvasOffset, limitCanvasOffsetGrabbed;
    [SerializeField]
    private RectTransform[] triggers;

    /// <summary>
    /// Start layout is cached on every enable, so a cancelled or failed drag can put the supply
    /// back exactly where it started.
    /// </summary>
    private Vector3[] supplyLocalPositions, supplyLocalScale;
    private float dragScaleFactor = 0.75f;
    private DraggableItem supplyItem = null;
    private RectTransform selectedRectTransformSupplyTrigger = null;
    private Image selectedSupply = null;
    /// <summary>
    /// -1 means nothing has been collected since the panel was enabled.
    /// </summary>
    private int collectedSupply = -1;

    protected override void Awake()
    {
        base.Awake();

        supplyLocalPositions = new Vector3[supplies.Length];
        supplyLocalScale = new Vector3[supplies.Length];
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        supplyRects.Clear();

        // Sprites are only reloaded when something was collected during the previous opening.
        if (collectedSupply > -1)
        {
            foreach (MedicalSupply supply in supplies)
            {
                supply.supplyObj.sprite = Resources.Load<Sprite>("Images/UI/TaskPanels/Common/Supply");
            }
        }

        collectedSupply = -1;
        triggers[(int)stationIdentity].GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/UI/TaskPanels/Common/TaskProgressRed");
        // The button on trigger 3 stays off until a supply is collected or a release fails; both
        // paths turn it back on.
        triggers[3].GetComponent<Button>().interactable = false;

        for (int i = 0; i < supplies.Length; i++)
        {
            // With a gamepad, supplies ignore raycasts, so only the cursor checks in
            // OnGamepadUpdate can pick them.
            if (GamepadCursor.IsAnyGamepadConnected || closeWithOnDisable)
            {
                supplies[i].supplyObj.raycastTarget = false;
            }
            else
            {
                supplies[i].supplyObj.raycastTarget = true;
            }

            // Only x and y come from the per-station data; z is always 0.
            supplyLocalPositions[i] = new Vector3(supplies[i].supplyTransform[(int)stationIdentity].supplyPosition.x,
                                                    supplies[i].supplyTransform[(int)stationIdentity].supplyPosition.y, 0);
            supplyLocalScale[i] = supplies[i].supplyTransform[(int)stationIdentity].supplyScale;

            supplies[i].supplyObj.rectTransform.SetLocalPositionAndRotation(supplyLocalPositions[i], Quaternion.identity);

            supplies[i].supplyObj.rectTransform.localScale = supplyLocalScale[i];

            // The list is rebuilt from nothing on each enable because it was cleared above;
            // CollectSupply removes entries from it later.
            supplyRects.Add(supplies[i].supplyObj.rectTransform);
        }

        // Sort Z positions in Drag Parent Draggable Supplies.
        supplyRects.Sort(new RectTransformComparer());
        // The sort must run first, because AdjustVerticalPositions compares each rect with the one
        // before it in the list.
        AdjustVerticalPositions();

        if (GamepadCursor.IsAnyGamepadConnected || closeWithOnDisable)
        {
            StartCoroutine(GamepadHelper());
        }
    }

    private void OnDisable()
    {
        // A panel switched off (not closed) leaves the drag untouched.
        if (GetComponent<DraggableTaskPanel>().enabled == false)
            return;

        if (supplyItem != null && supplyItem.dragging)
        {
            supplyItem.rect.SetParent(suppliesParent);
            // 400x120 is the size a supply always has while it is grabbed or being reset.
            supplyItem.rect.sizeDelta = new Vector2(400, 120);

            //Set Back to Original Transform.
            var fin_XformIndex = System.Array.FindIndex(supplies,
                    p => p.supplyObj.rectTransform == supplyItem.rect);
            supplyItem.rect.SetLocalPositionAndRotation(
                supplyLocalPositions[fin_XformIndex], Quaternion.identity);
            supplyItem.rect.localScale = supplyLocalScale[fin_XformIndex];
            supplyItem.dragging = false;

            selectedSupply.sprite = unhighlightedSupplySprite;
        }

        selectedRectTransformSupplyTrigger = null;

        if (GamepadCursor.IsAnyGamepadConnected || closeWithOnDisable)
        {
            // The GamepadHelper coroutine is stopped before the forced reset, so it cannot act on
            // supplies that are being repositioned.
            StopAllCoroutines();
            OnGamepadDisconnected(true);
        }
    }

    public void CollectSupply()
    {
        // Needs both a held supply and a trigger that CheckTriggers found under it.
        if (selectedRectTransformSupplyTrigger == null || supplyItem == null)
        {
            return;
        }

        // The supply gets collected, so change the trigger sprite.
        for (int i = 0; i < supplies.Length; i++)
        {
            if (supplies[i].supplyObj.rectTransform == supplyItem.rect)
            {
                triggers[(int)stationIdentity].GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/UI/TaskPanels/Common/TaskProgressTrans");
                collectedSupply = i;
                break;
            }
        }

        var fin_XformIndex = System.Array.FindIndex(supplies,
                p => p.supplyObj.rectTransform == supplyItem.rect);
        // Calculate center position relative to canvas.
        var supplyPosRef = new Vector2(supplyItem.rect.localPosition.x + draggingParent.sizeDelta.x * 0.5f,
                                       supplyItem.rect.localPosition.y + draggingParent.sizeDelta.y * 0.5f);

        // Instantiate a poof.
        var genPoof = Instantiate(poofPrefab, draggingParent);
        genPoof.transform.localPosition = supplyPosRef;

        // Make the genPoof invisible when done.
        var genPoofAnimEvent = genPoof.AddComponent<AnimationEvents>();
        genPoofAnimEvent.makeInvisibleOnAnimationDone = true;

        //Instantiate a second poof.
        var universalPoof = Instantiate(poofPrefab, draggingParent);
        universalPoof.transform.localPosition = supplyPosRef;

        //Destroy universal poof.
        universalPoof.AddComponent<AnimationEvents>();
        Destroy(universalPoof);

        if (sfx != null)
        {
            sfx.Play();
        }

        // Sort Z positions in Drag Parent Draggable Supplies.
        supplyRects.Remove(selectedSupply.rectTransform);
        supplyRects.Sort(new RectTransformComparer());
        AdjustVerticalPositions();

        // Reset default state.
        supplyItem.rect.SetParent(suppliesParent);
        supplyItem.rect.localPosition = supplyLocalPositions[fin_XformIndex];
        supplyItem.rect.localScale = supplyLocalScale[fin_XformIndex];
        supplyItem.dragging = false;

        supplyItem = null;
        selectedRectTransformSupplyTrigger = null;
        selectedSupply.sprite = unhighlightedSupplySprite;
        // Alpha is 0, so this tint is fully transparent.
        var gray = new Color(1f, 1f, 1f, 0f);
        triggers[3].GetComponent<Image>().color = gray;
        triggers[3].GetComponent<Button>().interactable = true;
        // The supply put away clears the station's briefcase (its light no longer red): the task is done.
        CompleteTask();
    }

    private void Update()
    {
        if (GamepadCursor.IsAnyGamepadConnected || closeWithOnDisable)
        {
            // The vertical axis is read into mouseX and the horizontal into mouseY. Only their
            // magnitudes are tested below, so the order doesn't change gamepadMove.
            float mouseX = Input.GetAxis(_vertAxis);
            float mouseY = Input.GetAxis(_horizAxis);

            // 0.008 is a dead zone. Smaller stick values count as no movement and leave
            // positioning to the mouse path.
            gamepadMove = (Mathf.Abs(mouseX) >= 0.008f) || (Mathf.Abs(mouseY) >= 0.008f);

            if (Input.GetButtonDown(_submitButton))
            {
                CheckTriggers();
            }

            UpdateDraggablePosition();
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                GetComponent<DraggableTaskPanel>().enabled = true;
            }

            //If held, the supply follows the mouse; check the triggers (the panel stays on: switched off, it would stop updating)
            if (Input.GetMouseButton(0))
            {
                UpdateDraggablePosition();
                CheckTriggers();
            }
            if (Input.GetMouseButtonUp(0))
            {
                GetComponent<DraggableTaskPanel>().enabled = true;
            }
        }

        // Runs every frame in both input modes.
        if (selectedSupply != null)
        {
            ClampDraggableWithinBriefcase(selectedSupply.rectTransform);
        }
    }

    // Update draggable position when holding the white supply
    // and moving your mouse on screen.
    private void UpdateDraggablePosition()
    {
        // Check if dragging the white supply.
        if (supplyItem != null)
        {
            // Move around the white supply.
            Vector3 newPos = (!gamepadMove) ? Input.mousePosition
                : Utils.RectTransformPositioning.GetMouseCanvasPos(draggingParent, GamepadCursor.Cursor);

            Vector3 supplyPos = Input.mousePosition;
            if (gamepadMove)
            {
                // A null camera converts points as for a Screen Space Overlay canvas.
                RectTransformUtility.ScreenPointToWorldPointInRectangle(draggingParent, newPos, null, out var output);
                supplyPos = output;
            }
            else
            {
                // Shifts the mouse position by half the parent size. For example, a 800x600 parent
                // with the mouse at (500,400) gives (100,100) before InverseTransformPoint.
                supplyPos = newPos - new Vector3(draggingParent.sizeDelta.x * 0.5f, draggingParent.sizeDelta.y * 0.5f, 0);
            }

            supplyPos = draggingParent.InverseTransformPoint(supplyPos);
            supplyItem.rect.localPosition = supplyPos;
        }
    }

    // Grabs the given supply, so the player can
    // then drag the supply into the right briefcase.
    public void GrabSupply(Image supply)
    {
        if (supply == null)
        {
            return;
        }

        //Clear selected gameobject for gamepad to make sure that it will not stay highlighted.
        if (GamepadCursor.IsAnyGamepadConnected)
        {
            EventSystem.current.SetSelectedGameObject(null, null);
        }

        // Check if supply can be dragged.
        for (int i = 0; i < supplies.Length; i++)
        {
            if (supplies[i].supplyObj == null)
            {
                continue;
            }

            if (supply == supplies[i].supplyObj)
            {
                if (supplies[i].supplyObj.rectTransform == null)
                {
                    // Can't interact with supply right now! Try another!
                    break;
                }

                supplyItem = new DraggableItem(supply.rectTransform, this, false);
                supplyItem.rect.SetParent(draggingParent);
                supplyItem.rect.sizeDelta = new Vector2(400, 120);

                //Set Back to Original Transform.
                supplyItem.rect.localScale = new Vector3(supplyLocalScale[i].x, supplyLocalScale[i].y, 1);
                supplyItem.dragging = true;

                selectedSupply = supply;
            }
        }
    }

    // This method will release the supply. If the supply
    // is at the right briefcase, it will be put away,
    // clearing the briefcase.
    public void ReleaseSupply()
    {
        if (supplyItem == null)
        {
            return;
        }

        //Check for missed Supply.
        if (triggers[(int)StationIdentity.Nonary_R2] == null
                || triggers[(int)StationIdentity.Nonary_Crew] == null)
        {
            Debug.LogWarning("An trigger are currently missing, falling back to default collection!");
            CollectSupply();

        }
        //Check for correct Supply.
        else if (RectTransformUtility.RectangleContainsScreenPoint(triggers[(int)StationIdentity.Nonary_R2], supplyItem.rect.position, null)
                || RectTransformUtility.RectangleContainsScreenPoint(triggers[(int)StationIdentity.Nonary_Crew], supplyItem.rect.position, null))
        { 
            CollectSupply();
        }
        //If supply doesnt match scan station, Reset state of supply.
        else if (!RectTransformUtility.RectangleContainsScreenPoint(triggers[(int)StationIdentity.Nonary_R2], supplyItem.rect.position, null)
                && !RectTransformUtility.RectangleContainsScreenPoint(triggers[(int)StationIdentity.Nonary_Crew], supplyItem.rect.position, null))
        {
            // Release failure.
            var fin_XformIndex = System.Array.FindIndex(supplies,
                    p => p.supplyObj.rectTransform == supplyItem.rect);
            supplyItem.rect.SetParent(suppliesParent);
            supplyItem.rect.SetLocalPositionAndRotation(
                supplyLocalPositions[fin_XformIndex], Quaternion.identity);
            supplyItem.rect.localScale = supplyLocalScale[fin_XformIndex];
            supplyItem.dragging = false;

            supplyItem = null;
            selectedRectTransformSupplyTrigger = null;
            selectedSupply.sprite = unhighlightedSupplySprite;
            var gray = new Color(1f, 1f, 1f, 0f);
            triggers[3].GetComponent<Image>().color = gray;
            triggers[3].GetComponent<Button>().interactable = true;
        }
    }

    // Adjust vertical positions of supplies based on their
    // scale values.
    private void AdjustVerticalPositions()
    {
        // Calculate offset on my own.
        float heightOffset = -(draggingParent.sizeDelta.y + 16);
        // If too close to the next one, move down...
        for (int i = 1; i < supplyRects.Count; ++i)
        {
            float diff = (supplyRects[i].localPosition.y + draggingParent.sizeDelta.y * 0.5f) - (supplyRects[i - 1].localPosition.y + draggingParent.sizeDelta.y * 0.5f);
            while (diff > heightOffset)
            {
                // Move down...
                supplyRects[i].localPosition = new Vector2(supplyRects[i].localPosition.x,
                    supplyRects[i].localPosition.y - 1);
                // ...and update the difference...
                diff = (supplyRects[i].localPosition.y + draggingParent.sizeDelta.y * 0.5f) - (supplyRects[i - 1].localPosition.y + draggingParent.sizeDelta.y * 0.5f);
            }
        }
    }

    // Check if draggable supply is right over trigger.
    private void CheckTriggers()
    {
        if (supplyItem == null)
        {
            return;
        }

        // Check shark depth triggers
        if ((int)stationIdentity == (int)StationIdentity.Sharks || GetComponent<GrabMedicalSupplies_Import>() == null)
        {
            // If dragging over a briefcase, mark it as the selected trigger.
            if (RectTransformUtility.RectangleContainsScreenPoint(triggers[(int)StationIdentity.Sharks], supplyItem.rect.position,
                    null))
            {
                selectedRectTransformSupplyTrigger = triggers[(int)StationIdentity.Sharks];
            }
            else if (RectTransformUtility.RectangleContainsScreenPoint(triggers[(int)StationIdentity.Manta], supplyItem.rect.position,
                    null))
            {
                selectedRectTransformSupplyTrigger = triggers[(int)StationIdentity.Manta];
            }
            else if (RectTransformUtility.RectangleContainsScreenPoint(triggers[(int)StationIdentity.Sharks_Crew], supplyItem.rect.position,
                    null))
            {
                selectedRectTransformSupplyTrigger = triggers[(int)StationIdentity.Sharks_Crew];
            }
            else if (RectTransformUtility.RectangleContainsScreenPoint(triggers[(int)StationIdentity.Manta_Crew], supplyItem.rect.position,
                    null))
            {
                selectedRectTransformSupplyTrigger = triggers[(int)StationIdentity.Manta_Crew];
            }
            // Otherwise, not dragging over a briefcase.
            else
            {
                selectedRectTransformSupplyTrigger = null;
            }
        }
        // Check Nonary gather station triggers.
        else
        {
            //If dragging over a briefcase, mark it as the selected trigger.
            if (RectTransformUtility.RectangleContainsScreenPoint(triggers[(int)StationIdentity.Nonary_R2], supplyItem.rect.position,
                null))
            {
                selectedRectTransformSupplyTrigger = triggers[(int)StationIdentity.Nonary_R2];
            }
            else if (RectTransformUtility.RectangleContainsScreenPoint(triggers[(int)StationIdentity.Nonary_Crew], supplyItem.rect.position,
                null))
            {
                selectedRectTransformSupplyTrigger = triggers[(int)StationIdentity.Nonary_Crew];
            }
            // Otherwise, not dragging over a briefcase.
            else
            {
                selectedRectTransformSupplyTrigger = null;
            }
        }     
    }

    // Clamp given rect's position within Briefcase Dragging Parent trigger.
    private void ClampDraggableWithinBriefcase(RectTransform selectedRect)
    {
        // Don't clamp highlighted supply item if user is dragging white supply.
        if (supplyItem == null || !supplyItem.dragging)
        {
            // If paste position x is inside parameters after calculation, clamp it.
            selectedRect.localPosition = new Vector3(
                Mathf.Clamp(selectedRect.localPosition.x,
                -(suppliesParent.sizeDelta.x * 0.5f) + (selectedRect.sizeDelta.x * 0.5f),
                (suppliesParent.sizeDelta.x * 0.5f) - (selectedRect.sizeDelta.x * 0.5f)),
                selectedRect.localPosition.y,
                selectedRect.localPosition.z);

            // If paste position y is inside parameters after calculation, clamp it.
            selectedRect.localPosition = new Vector3(selectedRect.localPosition.x,
                Mathf.Clamp(selectedRect.localPosition.y,
                -(suppliesParent.sizeDelta.y * 0.5f) + (selectedRect.sizeDelta.y * 0.5f),
                (suppliesParent.sizeDelta.y * 0.5f) - (selectedRect.sizeDelta.y * 0.5f)),
                selectedRect.localPosition.z);
        }
        else
        {
            // z is saved before reparenting and written back afterwards, so the item keeps its
            // depth.
            var selectedRectLocalZpos = selectedRect.localPosition.z;
            selectedRect.SetParent(draggingParent);
            selectedRect.localScale = Vector3.one * dragScaleFactor;
            selectedRect.localPosition = new Vector3(selectedRect.localPosition.x,
                selectedRect.localPosition.y,
                selectedRectLocalZpos);
        }
    }

    /*** GAMEPAD CONTROLLER SUPPORT ***/

    // When a Playstation Controller or Xbox Controller is connected,
    // Turn off raycast target, so the cursor can't raycast over images/buttons.
    public void OnGamepadConnected()
    {
        // On a real reconnect the helper coroutine is restarted from scratch.
        if (GamepadCursor.GamepadConnectDisconnectInvoked)
        {
            StopAllCoroutines();
            StartCoroutine(GamepadHelper());
        }

        for (int i = 0; i < supplies.Length; i++)
        {
            supplies[i].supplyObj.raycastTarget = false;
        }
    }

    // Handles what to do when Gamepad disconnects or gets connected again.
    // This closes down any open puzzles, so players don't get confused and
    // lose to sharks. Use closingPanel to force close the panel manually.
    public void OnGamepadDisconnected(bool closingPanel)
    {
        if (!IsActive)
        {
            return;
        }

        if (GamepadCursor.GamepadConnectDisconnectInvoked || closingPanel)
        {
            gamepadMove = false;
            DeactivateWithParentTaskPanly();

            // Starting slot is the parent's top-left, inset by half of 120 across and half of 400
            // down. A 800x600 parent gives (-340, 100), and each next supply goes 130 lower.
            Vector2 base_pos = new Vector3(-(suppliesParent.sizeDelta.x * 0.5f) + (120 * 0.5f),
                (suppliesParent.sizeDelta.y * 0.5f) - (400 * 0.5f));
            Vector2 item_pos = base_pos;

            foreach (MedicalSupply supply in supplies)
            {
                if (sfx != null)
                {
                    // Play one of the puzzle sound effects.
                    sfx.Play();
                }

                // Turn on raycastTarget for supplies.
                supply.supplyObj.raycastTarget = true;
                supply.supplyObj.sprite = unhighlightedSupplySprite;

                // Re-Position Supplies.
                supply.supplyObj.rectTransform.sizeDelta = new Vector2(400, 120);
                supply.supplyObj.rectTransform.SetParent(suppliesParent);
                supply.supplyObj.rectTransform.localPosition = item_pos;

                // Move the next supply down.
                item_pos.y -= 130;
            }
        }
    }

    // Buttons handle color changes.
    // Supplies handle DraggingParent Z-Position.
    public void OnGamepadUpdate()
    {
        // If gamepadMove was last move, check for input on gamepad controls.
        if (gamepadMove && gameObject.activeInHierarchy)
        {
            // Grab/Release Medical Supplies
            if (Input.GetButtonDown(_submitButton) || Input.GetButtonDown(_cancelButton) || Input.GetButtonDown("Jump"))
            {
                if (supplyItem != null)
                {
                    ReleaseSupply();
                    CollectSupply();
                }
                else
                {
                    GrabSupply(GamepadGrabNextSupply()?.supplyObj);
                }
            }
        }

        // Check if the gamepad cursor hovers over buttons.
        if (GamepadCursor.Cursor != null)
        {
            // Grab supply.
            if (CheckButtonPosition(GamepadCursor.Cursor.transform.position,
                    suppliesParent, supplies) != -1)
            {
                // CheckButtonPosition returns -1 when the cursor is over no supply.
                for (int i = 0; i < supplies.Length; i++)
                {
                    supplies[i].supplyObj.sprite = unhighlightedSupplySprite;
                }

                supplies[CheckButtonPosition(GamepadCursor.Cursor.transform.position,
                    suppliesParent, supplies)].supplyObj.sprite =
                    Resources.Load<Sprite>("Images/UI/TaskPanels/Common/Supply_Selected");
            }
            else
            {
                if (supplyItem == null)
                {
                    for (int i = 0; i < supplies.Length; i++)
                    {
                        supplies[i].supplyObj.sprite = unhighlightedSupplySprite;
                    }

                    //If gamepad isn't hovering over supply
                    //and a supply was collected, keep the trigger in collected state.
                    if (collectedSupply > -1)
                    {
                        triggers[(int)stationIdentity].GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/UI/TaskPanels/Common/TaskProgressTrans");
                        collectedSupply = CheckButtonPosition(GamepadCursor.Cursor.transform.position,
                        draggingParent, supplies);
                    }
                }
            }

            // Exit task panel straight away.
            if (CursorHelper.Instance.CheckButtonHover(GamepadCursor.Cursor.transform.position, true, exitButton))
            {
                SelectGamepadButton(exitButton);

            }

            // Submitting over the exit button turns off the task panel.
            if (Input.GetButtonDown(_submitButton) && CursorHelper.Instance.CheckButtonHover(GamepadCursor.Cursor.transform.position, true, exitButton))
            {
                exitButton.onClick.Invoke();
            }
        }
    }

    // When using a gamepad, grab the next medical supply that hasn't been collected.
    // This will not interfere with the mouse controller, as mouse controller gets
    // auto selected during OnPointerClick.
    private MedicalSupply GamepadGrabNextSupply()
    {
        for (int i = 0; i < supplies.Length; i++)
        {
            // Any sprite whose name contains "Supply" matches here, including the selected
            // variant.
            if (supplies[i].supplyObj.sprite.name.Contains("Supply"))
            {
                // With a gamepad this skips the supply under the cursor. It indexes with
                // CheckButtonPosition; when the cursor is over no supply, nothing is skipped.
                int hovered = GamepadCursor.IsAnyGamepadConnected
                    ? CheckButtonPosition(GamepadCursor.Cursor.transform.position, suppliesParent, supplies) : -1;
                if (hovered == -1 || supplies[hovered].supplyObj != supplies[i].supplyObj)
                {
                    return supplies[i];
                }
            }
        }

        return null;
    }
}
