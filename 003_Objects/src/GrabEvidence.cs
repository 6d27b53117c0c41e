/*
 * Runs a panel where the player drags an evidence object into a target; a collider named "Mouth"
 * entering this object's 2D trigger hides the evidence, plays the bag sound, spawns poofs and
 * completes the task. Mouse input in Update and south-button input in OnGamepadUpdate both keep
 * the evidence 40 units above the pointer while it is dragged. On release, the item is dropped and
 * both the object and its listing go back to the position captured in Awake. OnEnable restores
 * that position too, and a gamepad disconnect also clears clickDown.
 */
using Managers.GameManagers;
using UnityEngine;
using UnityEngine.InputSystem;
using Prefabs.UI.Task_Panels.Common;
using static GamepadCursor;

public class GrabEvidence : DraggableTaskPanel, IGamepadCursor, IGamepadCursorUpdate
{
    [SerializeField] private GameObject evidence;
    
    [SerializeField] private GameObject poofPrefab;
    
    [SerializeField] private AudioClip poofNoise;
    /// <summary>
    /// Played at the Mouth object when the evidence arrives.
    /// </summary>
    [SerializeField] private AudioClip paperBagPikcup;
    
    //objects to be selected
    private DraggableItem evidenceDraggable;
    
    //position of evidence
    private Vector2 evidencePos;

    protected override void Awake()
    {
        //Get item that we can select
        evidenceDraggable = draggableItems[0];
        
        // draggableItems must hold at least one item before base.Awake runs; its listing's
        // anchored position becomes the reset point.
        evidencePos = evidenceDraggable.ItemListing.AnchoredPosition;
        
        base.Awake();
    }
    
    protected override void OnEnable()
    {
        base.OnEnable();

        // Both the object and its listing are reset so every enable starts the drag from the same
        // place.
        evidence.transform.position = evidencePos;
        evidenceDraggable.ItemListing.AnchoredPosition = evidencePos;
        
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
        if (Input.GetMouseButtonDown(0) && isActiveAndEnabled)
        {
            //Check items for overlap
            if (evidenceDraggable.IsOverlappingMouse())
            {
                // A mouse grab starts from the mouse position and marks controller grabbing.
                evidenceDraggable.DragItem(Input.mousePosition);
                ControllerGrabbingItem(true);
            }
            else if (GamepadCursorManager.Instance.IsGamepadConnected() && ControllerObjOverList())
            {
                // A gamepad grab starts from the item's own position.
                evidenceDraggable.DragItem(evidenceDraggable.RectTransform.transform.position);
                ControllerGrabbingItem(true);
            }
        }
        //holding mouse down
        else if (Input.GetMouseButton(0) && isActiveAndEnabled)
        {
            //dragging evidence
            if (evidenceDraggable.isDragging)
            {
                // PostUpdate drives the position only when the gamepad cursor belongs to this
                // panel.
                if (GamepadCursorManager.Instance.IsGamepadConnected() && GamepadCursorManager.Instance.GetCursor().gameObject == this.gameObject)
                {
                    evidence.transform.position =
                            GamepadCursorManager.Instance.GetCursor().PostUpdate(this.evidenceDraggable, false,
                                this.evidenceDraggable.ItemListing.GetButtonClick(),
                                GetActiveElementRectTransform().rect, false, false, ref isOverTask, DraggableTasks, ref clickDown) + Vector3.up * 40f;
                }
                else
                {
                    // The evidence is drawn 40 units above the pointer.
                    evidence.transform.position = Input.mousePosition + Vector3.up * 40f;
                }
                
            }
            
        }
        //released mouse down
        else if (Input.GetMouseButtonUp(0) && isActiveAndEnabled && (evidenceDraggable.isDragging))
        {
            // Release drops the item and puts both positions back.
            evidenceDraggable.DropItem();
            ControllerGrabbingItem(false);
            evidence.transform.position = evidencePos;
            evidenceDraggable.ItemListing.AnchoredPosition = evidencePos;
        }
    }
    
    //-------------------------------Collisions---------------------------------------

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Matched by the exact object name of the entering collider.
        if (collision.name.Equals("Mouth"))
        {
            evidence.SetActive(false);
            AudioClip zipSound = paperBagPikcup;
            AudioSource.PlayClipAtPoint(zipSound, collision.gameObject.transform.position, AppData.Instance.SfxVolume);
            
            //how many poof particles will spawn
            for (int i = 0; i < 10; i++)
            {
                // All ten poofs spawn at the fixed point (500, -225), taking only their depth from
                // renderers[1].
                GameObject poof = Instantiate(poofPrefab,
                    new Vector3(500f, -225f, renderers[1].rectTransform.position.z),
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

    public void PickUpEvidence()
    {
        evidenceDraggable.DragItem(Input.mousePosition);
        ControllerGrabbingItem(true);
    }

    public void ReleaseEvidence()
    {
        // Same reset as a mouse release.
        evidenceDraggable.DropItem();
        evidence.transform.position = evidencePos;
        evidenceDraggable.ItemListing.AnchoredPosition = evidencePos;
        ControllerGrabbingItem(false);
    }
    
    //--------------------------------------Gamepad Controller-------------------------------
    public void OnGamepadConnected()
    {
        //gamepad connected
    }
    
    public void OnGamepadDisconnected(bool closingPanel)
    {
        //gamepad disconnected
        evidenceDraggable.DropItem();
        evidence.transform.position = evidencePos;
        evidenceDraggable.ItemListing.AnchoredPosition = evidencePos;
        // Clearing clickDown means a reconnected gamepad starts with no held press.
        clickDown = false;
        
        ControllerGrabbingItem(false);
    }

    public void OnGamepadUpdate()
    {
        // Updates for other panels' cursors are ignored.
        if (GamepadCursorManager.Instance.GetCursor().gameObject != this.gameObject)
            return;

        //holding A
        if (Gamepad.current.buttonSouth.ReadValue() > 0 && isActiveAndEnabled)
        {
            // While dragging, the held button moves the evidence to the cursor's returned point
            // plus 40 units.
            if (this.evidenceDraggable.isDragging)
            {
                evidence.transform.position = GamepadCursorManager.Instance.GetCursor().PostUpdate(this.evidenceDraggable, false, this.evidenceDraggable.ItemListing.GetButtonClick(),
                    GetActiveElementRectTransform().rect, false, false, ref isOverTask, DraggableTasks, ref clickDown) + Vector3.up * 40f;
            }
            else if (canDrag)
            {
                // Starts a pickup only when canDrag allows it; clickDown marks the press as held.
                PickUpItem(0);
                clickDown = true;
            }
        }
        //released A
        else if (Gamepad.current.buttonSouth.ReadValue() == 0 && isActiveAndEnabled && evidenceDraggable.isDragging)
        {
            // Releasing A resets both positions, clears clickDown and ends controller grabbing.
            evidenceDraggable.DropItem();
            evidence.transform.position = evidencePos;
            evidenceDraggable.ItemListing.AnchoredPosition = evidencePos;
            clickDown = false;
            ControllerGrabbingItem(false);
        }
    }
}
