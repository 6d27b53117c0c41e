/*
 * Runs a panel where the player opens a drawer and drags a plunger onto a target; the task
 * completes when a collider named "PlungerButton" enters this object's 2D trigger. A mouse click
 * inside the drawer's world bounds, or a gamepad selection, opens it by swapping the closed image
 * for the open one. Hover sets a highlight flag that FixedUpdate turns into a visible highlight.
 * While dragging, the plunger follows the mouse or gamepad cursor 40 units higher, and release or
 * gamepad disconnect puts both the image and the item listing back at the start position.
 * OnGamepadUpdate repeats the drawer and drag logic using the right stick and south button when
 * this panel owns the gamepad cursor.
 */
using Managers.GameManagers;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using Prefabs.UI.Task_Panels.Common;
using static GamepadCursor;

public class GetPlunger_IO : DraggableTaskPanel, IGamepadCursor, IGamepadCursorUpdate
{
    [SerializeField] private Image drawer;
    
    [SerializeField] private Image drawerHighlight;
    
    [SerializeField] private Image drawerOpen;
    
    /// <summary>
    /// The dragged image; it is hidden once the target is hit.
    /// </summary>
    [SerializeField] private Image plunger;

    [SerializeField] private SfxGroup sfx;
    
    [SerializeField] private GameObject poofPrefab;

    //positions for resetting
    private Vector2 plungerPos;
    
    //objects to be selected
    private DraggableItem plungerItem;
    
    /// <summary>
    /// Set by MouseOnDrawer and cleared by MouseOffDrawer; FixedUpdate only ever turns the
    /// highlight on, while MouseOffDrawer turns it off directly.
    /// </summary>
    private bool highlight;
    
    private float currentHighlightAlpha;

    protected override void Awake()
    {
        //Get item that we can select
        plungerItem = draggableItems[0];
        
        // draggableItems must hold at least one item before base.Awake runs.
        plungerPos = plungerItem.ItemListing.AnchoredPosition;
        
        base.Awake();
    }
    
    protected override void OnEnable()
    {
        base.OnEnable();
        // Each enable clears the highlight and returns the plunger and its listing to the start
        // position.
        highlight = false;
        drawerHighlight.enabled = false;
        plungerItem.ItemListing.AnchoredPosition = plungerPos;
        plunger.rectTransform.anchoredPosition = plungerPos;
        
        if (GamepadCursorManager.Instance.IsGamepadConnected())
        {
            gameObject.GetComponent<GamepadControllerHandler>().IsThisPanel();
        }
    }
    
    private void OnDisable()
    {
        GamepadCursor.RemoveGamepadCursorListener(this);
    }

    void Update()
    {
        //pressed mouse down
        if (Input.GetMouseButtonDown(0) && isActiveAndEnabled)
        {
            //Check drawer bounds for overlap
            Bounds drawerBounds = drawer.rectTransform.GetWorldSpaceBounds();

            // A click inside the drawer's world bounds opens it only when the item listing's
            // button is not reporting a click.
            if (drawerBounds.Contains(Input.mousePosition) && plungerItem.ItemListing.GetButtonClick() == false)
            {
                OpenDrawer();
            }
            else if(GamepadCursorManager.Instance.IsGamepadConnected() && ControllerObjOverList())
            {
                // With a gamepad, selecting the item listing also opens the drawer.
                OpenDrawer();
            }
        }
        //holding mouse down
        else if (Input.GetMouseButton(0) && isActiveAndEnabled  && plunger != null && plungerItem.isDragging)
        {
            // This branch runs on a held button while plunger is assigned and a drag has started.
            if (GamepadCursorManager.Instance.IsGamepadConnected() && GamepadCursorManager.Instance.GetCursor().gameObject == this.gameObject)
            {
                // ActivationSount is called on every held frame of a gamepad-cursor drag, before
                // the plunger is moved.
                plungerItem.ItemListing.ActivationSount();
                plunger.rectTransform.position = GamepadCursorManager.Instance.GetCursor().PostUpdate(this.plungerItem, false, this.plungerItem.ItemListing.GetButtonClick(),
                    GetActiveElementRectTransform().rect, false, false, ref isOverTask, DraggableTasks, ref clickDown) + Vector3.up * 40f;
            }
            else
            {
                // The plunger is drawn 40 units above the pointer.
                plunger.rectTransform.position = Input.mousePosition + Vector3.up * 40f;
            }
        }
        //released mouse down
        else if (Input.GetMouseButtonUp(0) && isActiveAndEnabled && (plungerItem.isDragging))
        {
            ReleasePlunger();
        }
    }

    private void FixedUpdate()
    {
        // FixedUpdate runs on physics steps, so the highlight can appear a step after hover
        // starts.
        if (highlight)
            drawerHighlight.enabled = true;
    }
    
    //-------------------------------Collisions---------------------------------------

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Matched by the exact object name of the entering collider.
        if (collision.name.Equals("PlungerButton"))
        {
            // Hides the plunger, plays the effect and fades the panel out before spawning effects.
            plunger.enabled = false;
            sfx.PlayEffect();
            Fade(false);
            
            //how many poof particles will spawn
            for (int i = 0; i < 10; i++)
            {
                // Ten poofs spread around renderers[2], skewed right and up, e.g. a renderer at
                // (400, 200) gives x in 250 to 700 and y in 150 to 300.
                GameObject poof = Instantiate(poofPrefab,
                    new Vector3(
                        renderers[2].rectTransform.position.x + Random.Range(-150f, 300f),
                        renderers[2].rectTransform.position.y + Random.Range(-50f,100f), 0f),
                    Quaternion.identity, transform);
            }
            
            #region Events

            // The task-completed event is raised only when completionEvent is set; CompletedTask
            // runs either way.
            if (completionEvent)
                GameManager.Instance.eventInformation.TaskCompleted();

            #endregion

            CompletedTask();
        }
    }

    //-------------------------------Mouse Functions---------------------------------------

    public void OpenDrawer()
    {
        // The open image replaces the closed one, and the highlight is cleared.
        drawer.enabled = false;
        drawerOpen.enabled = true;
        drawerHighlight.enabled = false;
    }

    public void MouseOnDrawer()
    {
        highlight = true;
    }
    
    public void MouseOffDrawer()
    {
        drawerHighlight.enabled = false;
        currentHighlightAlpha = 0;
        highlight = false;
    }

    public void GrabPlunger()
    {
        plungerItem.DragItem(Input.mousePosition);
        ControllerGrabbingItem(true);
    }
    
    public void ReleasePlunger()
    {
        // Drops the item, restores both positions and ends controller grabbing.
        plungerItem.DropItem();
        
        //Reset plunger
        plunger.rectTransform.anchoredPosition = plungerPos;
        plungerItem.ItemListing.AnchoredPosition = plungerPos;
        
        ControllerGrabbingItem(false);
    }
    
    //------------------------------game controller--------------------------------------------
    public void OnGamepadConnected()
    {
        //gamepad connected
    }

    public void OnGamepadDisconnected(bool closingPanel)
    {
        //gamepad disconnected
        plungerItem.DropItem();
        // clickDown is cleared here too, so a reconnected gamepad starts with no held press.
        plunger.rectTransform.anchoredPosition = plungerPos;
        plungerItem.ItemListing.AnchoredPosition = plungerPos;
        clickDown = false;

        ControllerGrabbingItem(false);
    }
    
    public void OnGamepadUpdate()
    {
        // Updates for other panels' cursors are ignored.
        if (GamepadCursorManager.Instance.GetCursor().gameObject != this.gameObject)
            return;
        
        // The raw right stick value is tested against the drawer's local rect, and leaving it also
        // skips the rest of this update unless the plunger is being dragged.
        if (this.drawer.rectTransform.rect.Contains(Gamepad.current.rightStick.ReadValue()))
        {
            MouseOnDrawer();
        }
        else
        {
            MouseOffDrawer();
            if (!plungerItem.isDragging)
                return;
        }
            
        //holding A
        if (Gamepad.current.buttonSouth.ReadValue() > 0 && isActiveAndEnabled)
        {
            // The drawer is tested again, so while dragging outside the drawer, holding A does not
            // move the plunger.
            if (this.drawer.rectTransform.rect.Contains(Gamepad.current.rightStick.ReadValue()))
            {
                if (this.plunger != null)
                {
                    // The drawer opens only when the listing is not reporting a click; clickDown
                    // then marks the press as held.
                    if (plungerItem.ItemListing.GetButtonClick() == false)
                        this.OpenDrawer();
                        
                    clickDown = true;
                    plunger.rectTransform.position = GamepadCursorManager.Instance.GetCursor().PostUpdate(
                        this.plungerItem, false, this.plungerItem.ItemListing.GetButtonClick(),
                        GetActiveElementRectTransform().rect, false, false, ref isOverTask, DraggableTasks, ref clickDown) + Vector3.up * 40f;
                }
                else
                {
                    // This pickup path runs only when no plunger image is assigned.
                    PickUpItem(0);
                    ControllerGrabbingItem(true);
                }

                // Any held-A frame inside the drawer blocks dragging until the button is released.
                canDrag = false;
            }
        }
        //released A
        else if (Gamepad.current.buttonSouth.ReadValue() == 0 && isActiveAndEnabled && plungerItem.isDragging)
        {
            // Releasing A drops the item, restores positions, clears clickDown and re-enables
            // dragging.
            plungerItem.DropItem();
            plunger.rectTransform.anchoredPosition = plungerPos;
            plungerItem.ItemListing.AnchoredPosition = plungerPos;
            clickDown = false;
            
            ControllerGrabbingItem(false);
            canDrag = true;
        }
    }
}
