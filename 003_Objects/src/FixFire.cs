/*
 * Runs a fire-extinguishing panel where the player drags an extinguisher with the mouse or a
 * gamepad while a smoke object follows just below it. Awake caches the fire RectTransforms and the
 * extinguisher's start position from its item listing and sets the panel animator's Fire flag;
 * OnEnable puts the extinguisher back at that position. Update handles mouse press, hold and
 * release, and OnGamepadUpdate does the same for the south button when the gamepad cursor belongs
 * to this panel. Grabbing starts the looping extinguisher sound; releasing stops it, clears the
 * clip and resets the extinguisher, and CheckWin completes the task when no fire Animator still
 * has its Fire bool set.
 */
using Managers.GameManagers;
using System.Linq;
using static GamepadCursor;
using UnityEngine;
using UnityEngine.InputSystem;
using Prefabs.UI.Task_Panels.Common;

public class FixFire : DraggableTaskPanel, IGamepadCursor, IGamepadCursorUpdate
{
    [SerializeField]
    private Animator animator;
    
    [SerializeField]
    private Animator[] fire;
    
    private RectTransform[] fireRects;

    [SerializeField] private GameObject extenguisherObj;

    [SerializeField] private GameObject smokeCenter; 
    
    [SerializeField]
    private AudioSource extinguisherSource;

    [SerializeField]
    private AudioClip burnLoop;
    
    [SerializeField]
    private AudioClip extinguisherLoop;
    
    [SerializeField]
    private AudioClip extinguishClip;

    /// <summary>
    /// Start position read in Awake; every reset writes it back to both the object and the item
    /// listing.
    /// </summary>
    private Vector2 extinguisherPos;

    //objects to be selected
    private DraggableTaskPanel.DraggableItem extinguisher;
    
    /// <summary>
    /// Earliest Time.time a new grab may start, e.g. a mouse grab at 5.0 s sets 5.1 s;
    /// GrabExtinguisher and the gamepad pickup both wait for it.
    /// </summary>
    private float extinguisherCooldown;
    
    //the current target(s) of the extenguisher
    private Animator targetFire;
    
    protected override void Awake()
    {
        //init fireRect
        fireRects = new RectTransform[fire.Length];
        // fireRects is filled in the same order as fire.
        for (int i = 0; i < fire.Length; i++)
        {
            fireRects[i] = fire[i].GetComponent<RectTransform>();
        }

        //Get item we can select
        extinguisher = draggableItems[0];
        
        // draggableItems must hold at least one item before base.Awake runs.
        extinguisherPos = extinguisher.ItemListing.AnchoredPosition;
        
        // Set once per object in Awake, not on each enable.
        animator.SetBool("Fire", true);
        
        base.Awake();
    }
    
    //--------------------------------------------Mouse Inputs-----------------------------------------------
    
    protected override void OnEnable()
    {
        base.OnEnable();
        // Both the object and the item listing are reset so a new drag starts from the same place.
        extenguisherObj.transform.position = extinguisherPos;
        extinguisher.ItemListing.AnchoredPosition = extinguisherPos;
        
        // Hands the gamepad handler to this panel only when a gamepad is connected at enable time.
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
        if (Input.GetMouseButtonDown(0))
        {
            //Check items for overlap
            if (extinguisher.IsOverlappingMouse())
            {
                // The object jumps to the mouse before the drag begins, then the loop sound starts
                // and the smoke is shown.
                extenguisherObj.transform.position = Input.mousePosition;
                extinguisher.DragItem(Input.mousePosition, false);
                ControllerGrabbingItem(true);
                extinguisherSource.clip = extinguisherLoop;
                extinguisherSource.Play();
                extinguisherCooldown = Time.time + 0.1f;
                smokeCenter.SetActive(true);
            }
            
            else if(GamepadCursorManager.Instance.IsGamepadConnected() && ControllerObjOverList())
            {
                // A gamepad grab starts from the item's own position rather than the mouse.
                extinguisher.DragItem(this.extinguisher.RectTransform.transform.position, false);
                ControllerGrabbingItem(true);
                extinguisherSource.clip = extinguisherLoop;
                extinguisherSource.Play();
                extinguisherCooldown = Time.time + 0.1f;
                smokeCenter.SetActive(true);
            }
        }
        //holding mouse down
        else if (Input.GetMouseButton(0) && isActiveAndEnabled)
        {
            //dragging extinguisher object
            if (extinguisher.isDragging)
            {
                // Only when the gamepad cursor belongs to this panel does PostUpdate drive the
                // position.
                if (GamepadCursorManager.Instance.IsGamepadConnected() && GamepadCursorManager.Instance.GetCursor().gameObject == this.gameObject)
                {
                    extenguisherObj.transform.position =
                            GamepadCursorManager.Instance.GetCursor().PostUpdate(this.extinguisher, false,
                                this.extinguisher.ItemListing.GetButtonClick(),
                                GetActiveElementRectTransform().rect,
                                false, false, ref isOverTask, DraggableTasks, ref clickDown) + Vector3.up * 40f;
                    
                }
                else
                {
                    // The extinguisher is drawn 40 units above the pointer in both modes.
                    extenguisherObj.transform.position = Input.mousePosition + Vector3.up * 40f;
                }
                
                // Subtracting the same 40 units keeps the smoke at the pointer itself.
                smokeCenter.transform.position = extenguisherObj.transform.position - Vector3.up * 40f;
            }
            
        }
        //released mouse down
        else if (Input.GetMouseButtonUp(0) && isActiveAndEnabled && (extinguisher.isDragging))
        {
            // Release drops the item, restores the start position, ends controller grabbing and
            // hides the smoke.
            extinguisher.DropItem(false);
            extenguisherObj.transform.position = extinguisherPos;
            extinguisher.ItemListing.AnchoredPosition = extinguisherPos;
            ControllerGrabbingItem(false);
            smokeCenter.SetActive(false);
            
            //Deactivate Sound
            extinguisherSource.Stop();
            // Clearing the clip leaves the source empty until the next grab assigns the loop
            // again.
            extinguisherSource.clip = null;
        }
    }
    
    //-------------------------------Functions-----------------------------------------

    private void CheckWin()
    {
        //check fire
        bool stillOnFire = fire.Any(f => f.GetBool("Fire"));

        //win condition
        if (!stillOnFire)
        {
            #region Events

            // Any on an empty fire array is false, so with no fires the win branch runs at once;
            // the event is raised only when completionEvent is set.
            if (completionEvent)
                GameManager.Instance.eventInformation.TaskCompleted();

            #endregion

            CompletedTask();
        }
    }
    
    //------------------------------Timed Events---------------------------------------
    public void GrabExtinguisher()
    {
        // Calls during the cooldown are ignored; unlike a mouse grab, this does not set a new
        // cooldown.
        if (extinguisherCooldown <= Time.time)
        {
            extinguisher.DragItem(Input.mousePosition, false);
            extinguisherSource.clip = extinguisherLoop;
            extinguisherSource.Play();
            
            smokeCenter.SetActive(true);
        }
    }
    
    /// <summary>
    /// Position comes from targetFire when set, otherwise the smoke centre.
    /// </summary>
    public void ReleaseExtinguisher()
    {
        // Plays at targetFire when one is set, otherwise at the smoke centre.
        AudioSource.PlayClipAtPoint(extinguishClip, targetFire != null ? targetFire.transform.position : smokeCenter.transform.position, AppData.Instance.SfxVolume);
    }
    
    public void OnGamepadConnected()
    {
        // gamepad reconnected
    }
    
    /// <summary>
    /// The reset is the same whatever closingPanel says.
    /// </summary>
    public void OnGamepadDisconnected(bool closingPanel)
    {
        extinguisher.DropItem(false);
        extenguisherObj.transform.position = extinguisherPos;
        extinguisher.ItemListing.AnchoredPosition = extinguisherPos;
        ControllerGrabbingItem(false);
        smokeCenter.SetActive(false);
        
        //Deactivate Sound
        extinguisherSource.Stop();
        extinguisherSource.clip = null;
    }

    public void OnGamepadUpdate()
    {
        // Updates for other panels' cursors are ignored.
        if (GamepadCursorManager.Instance.GetCursor().gameObject != this.gameObject)
            return;

        //holding A
        if (Gamepad.current.buttonSouth.ReadValue() > 0 && isActiveAndEnabled)
        {
            //dragging extinguisher object
            if (extinguisher.isDragging)
            {
                // While dragging, the held button moves the extinguisher 40 units above the
                // cursor's returned point.
                extenguisherObj.transform.position = GamepadCursorManager.Instance.GetCursor().PostUpdate(
                    this.extinguisher, false, this.extinguisher.ItemListing.GetButtonClick(),
                    GetActiveElementRectTransform().rect, false,
                    false, ref isOverTask, DraggableTasks, ref clickDown) + Vector3.up * 40f;
                }
            else if (Time.time > extinguisherCooldown && canDrag)
            {
                // A new pickup needs both the cooldown passed and canDrag set; clickDown then
                // marks the press as held.
                PickUpItem(0);
                clickDown = true;
            }
        }
        //released A
        else if (Gamepad.current.buttonSouth.ReadValue() == 0 && isActiveAndEnabled && extinguisher.isDragging)
        {
            // Releasing the button resets the extinguisher and stops the sound, and clickDown goes
            // back to false.
            extinguisher.DropItem(false);
            extenguisherObj.transform.position = extinguisherPos;
            extinguisher.ItemListing.AnchoredPosition = extinguisherPos;
            clickDown = false;
            ControllerGrabbingItem(false);

            //Deactivate Sound
            extinguisherSource.Stop();
            extinguisherSource.clip = null;
        }
    }
}
