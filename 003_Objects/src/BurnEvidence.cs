/*
 * Runs a drag task in which one evidence item is dragged into fire to burn it. Awake hooks drag
 * start and drag end on the evidence object. OnEnable caches the item's home position and image,
 * and resets its color and the fire animator. OnTriggerEnter2D starts the burn when the item
 * touches a collider tagged Fire. Update then shakes the item, darkens it and completes the parent
 * task after BURN_TIME, while the gamepad callbacks keep a cursor on the grabbed or evidence item
 * and can send it back home.
 */
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BurnEvidence : DraggableTaskPanel, GamepadCursor.IGamepadCursor, GamepadCursor.IGamepadCursorUpdate
{
    /// <summary>
    /// Seconds from the first fire contact to task completion; the darkening starts at half of
    /// this.
    /// </summary>
    private const float BURN_TIME = 2f;
    /// <summary>
    /// Seconds the darkening takes once it starts, so with BURN_TIME at 2 it runs from 1.0 to 1.3
    /// seconds after contact.
    /// </summary>
    private const float COLOR_BURN_SPEED = 0.3f;
    
    [SerializeField] private GameObject evidence;
    [SerializeField] private Animator animator;
    [SerializeField] private SfxGroup sfx;

    private DraggableTaskPanel.DraggableItem evidenceDraggable;
    
    /// <summary>
    /// Home local position of the evidence, used as the shake center and as the spot the item is
    /// returned to.
    /// </summary>
    private Vector2 evidencePos;
    private bool burning;
    private Image evidenceImage;
    private float burnStart;
    
    protected override void Awake()
    {
        base.Awake();

        // BeginDrag brings the evidence to the front and EndDrag calls ReleaseEvidence; both
        // triggers are added in code on the evidence object.
        EventTrigger evidenceTrigger = evidence.AddComponent<EventTrigger>();
        
        EventTrigger.Entry pickUp = new EventTrigger.Entry();
        pickUp.eventID = EventTriggerType.BeginDrag;
        pickUp.callback.AddListener((eventData) => { PickUpEvidence(); });
        
        evidenceTrigger.triggers.Add(pickUp);
        
        EventTrigger.Entry release = new EventTrigger.Entry();
        release.eventID = EventTriggerType.EndDrag;
        release.callback.AddListener((eventData) => { ReleaseEvidence(); });
        
        evidenceTrigger.triggers.Add(release);
    }
    
    protected override void OnEnable()
    {
        base.OnEnable();
        
        // The evidence draggable is looked up by the evidence GameObject, and the white reset
        // undoes any darkening left from an earlier burn.
        evidenceDraggable = dragFoldersDict[evidence];
        evidencePos = dragFoldersDict[evidence].draggableItem.transform.localPosition;
        evidenceImage = evidenceDraggable.draggableItem.GetComponent<Image>();
        evidenceImage.color = Color.white;
        
        animator.enabled = false;
        // The fire animation stays off and sits over the evidence image until a burn starts.
        animator.transform.position = dragFoldersDict[evidence].draggableImage.transform.position;
    }

    void OnDisable()
    {
        DetectGamepadDisconnect();
    }
    
    void Update()
    {
        if (burning)
        {
            // Shake the evidenceImage
            evidenceDraggable.draggableItem.transform.localPosition = new Vector2(evidencePos.x + Random.Range(-5f, 5f), evidencePos.y + Random.Range(-5f, 5f));
            
            // Calculate progress to start change color
            float elapsed = Time.time - burnStart;
            // Example: at an elapsed time of 1.15 s, progress is (1.15 - 1) / 0.3 = 0.5, so the
            // color is halfway to black; from 1.3 s on it stays black.
            if (elapsed >= BURN_TIME/2)
            {
                float progress = Mathf.Clamp01((elapsed - (BURN_TIME/2)) / COLOR_BURN_SPEED);
                if (progress <= 1)
                {
                    evidenceImage.color = Color.Lerp(new Color(0.4931507f, 0.5424528f, 0.5424528f, 1), Color.black, progress);
                }
            }

            // Task complete
            if (Time.time - burnStart >= BURN_TIME)
            {
                // Clearing burning first stops the shake and keeps Completed from being called
                // again on later frames.
                burning = false;
                animator.enabled = false;
                parentTaskPanelHandler.parentTask.isInteracting = false;
                parentTaskPanelHandler.parentTask.Completed();
            }
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Fire")) // If evidence comes in contact with the fire start burning
        {
            // Snaps the item back to its home spot, and each new Fire contact restarts the burn
            // timer.
            dragFoldersDict[evidence].draggableItem.transform.localPosition = evidencePos;
            
            burnStart = Time.time;
            burning = true;
            
            animator.enabled = true;
            animator.Play("fire_on");
            
            sfx.PlaySfx();
        }
    }

    public void PickUpEvidence()
    {
        // Moving the image to the last sibling draws it above its siblings while it is dragged.
        evidenceImage.transform.SetAsLastSibling();
    }
    
    public void ReleaseEvidence()
    {
    }
    
    public void OnGamepadConnected()
    {
        // The cursor starts on the item in hand, or on the evidence when nothing is grabbed.
        if (grabbedObject != null)
            cursorLocator.ActivateCursor(grabbedObject.transform.position);
        else
        {
            cursorLocator.ActivateCursor(evidenceDraggable.draggableItem.transform.position);
        }
    }

    public void OnGamepadDisconnected(bool closingPanel)
    {
        cursorLocator.DeactivateCursor();

        // Dropping over the area or closing the panel runs the same pick-up and release steps as a
        // mouse drag; otherwise the drag is just cancelled.
        if (dropArea.isHoveringOver == true || closingPanel) // If evidence is being dropped in the fire
        {
            PickUpEvidence();
            ReleaseEvidence();
        } 
        else // If evidence is not being dropped in the fire 
        {
            isDragging = false;
        }
        
    }

    public void OnGamepadUpdate()
    {
        if (grabbedObject != null)
        {
            cursorLocator.UpdateCursorPos(grabbedObject.transform.position);
        }
        else
        {
            cursorLocator.UpdateCursorPos(evidenceDraggable.draggableItem.transform.position);

            // The flyout input sends the evidence back to its home position and ends dragging.
            if (gamepadControls.ReturnFlyoutInput())
            {
                PickUpEvidence();
                evidenceDraggable.draggableItem.transform.localPosition = evidencePos;
                ReleaseEvidence();
                isDragging = false;
            }
        }
    }
}
