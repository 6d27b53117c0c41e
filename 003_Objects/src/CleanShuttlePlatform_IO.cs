using System;
using System.Linq;
using static GamepadCursor;
using Handlers.GameHandlers;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

public class CleanShuttlePlatform_IO : DraggableTaskPanel, IGamepadCursor
{
    [SerializeField]
    public GameObject[] stains;

    [SerializeField]
    private GameObject brush;
    [SerializeField]
    private GameObject brushHead;
    [SerializeField]
    private AudioClip[] audioClipWipes; //0 = normal wipe, 1 = final wipe
    [SerializeField]
    private Color startingColor;
    
    private DraggableItem brushDrag;
    private Vector2 brushPos;
    private BoxCollider2D[] stainColliders;
    
    private bool wasOverlappingStain = false; // Track if we were already overlapping in the previous frame
    private GameObject lastOverlappedStain = null; // Track which stain we were overlapping last frame

    protected override void Awake()
    {
        // Initialize all stains
        foreach (GameObject stain in stains)
        {
            stain.SetActive(true); // Make sure stain is visible
            // Awake assumes every stain is non-null and has both a StainObject and a
            // SpriteRenderer. OnEnable checks for these; this loop does not.
            stain.transform.localScale = Vector3.one * stain.GetComponent<StainObject>().scale;
            stain.GetComponent<SpriteRenderer>().color = startingColor;
            
            // Make sure the stain has a collider
            if (stain.GetComponent<BoxCollider2D>() == null)
            {
                // Add a collider if it doesn't have one
                BoxCollider2D collider = stain.AddComponent<BoxCollider2D>();
                // A trigger collider reports overlap with the brush head without physically
                // pushing it.
                collider.isTrigger = true;
                Debug.Log($"Added BoxCollider2D to stain {stain.name} during Awake");
            }
        }
        
        if (brushHead != null)
        {
            Collider2D brushHeadCollider = brushHead.GetComponent<Collider2D>();
            
            if (brushHeadCollider != null)
            {
                Debug.Log($"BrushHead collider found: {brushHeadCollider.GetType().Name}, " +
                         $"isTrigger: {brushHeadCollider.isTrigger}, " +
                         $"enabled: {brushHeadCollider.enabled}");
            }
        }
    }

    protected override void OnEnable()
    {
        // Base setup runs before the stains are reset.
        base.OnEnable();
        
        // Explicitly enable all stain colliders
        foreach (GameObject stain in stains)
        {
            if (stain != null)
            {
                stain.SetActive(true); // Make sure the stain is visible
                
                // Make sure the stain has a collider
                if (stain.GetComponent<BoxCollider2D>() == null)
                {
                    // Add a collider if it doesn't have one
                    BoxCollider2D collider = stain.AddComponent<BoxCollider2D>();
                    collider.isTrigger = true;
                    Debug.Log($"Added missing BoxCollider2D to stain {stain.name}");
                }
                
                // Fetched again so both pre-existing and newly added colliders get enabled.
                BoxCollider2D collider2 = stain.GetComponent<BoxCollider2D>();
                if (collider2 != null)
                {
                    collider2.enabled = true;
                    Debug.Log($"Explicitly enabled collider for stain {stain.name}");
                }
            }
        }
        
        // Reset all the stains
        foreach (GameObject stain in stains)
        {
            // Get the StainObject component if it exists
            StainObject stainObject = stain.GetComponent<StainObject>();
            // The second loop does not skip null entries the way the first loop does, so every
            // stains slot must be filled.
            if (stainObject != null)
            {
                // Use the proper scale from the StainObject component
                stain.transform.localScale = Vector3.one * stainObject.scale;
            }
            else
            {
                // Fallback to scale 1 if no StainObject component
                stain.transform.localScale = Vector3.one;
            }
            
            SpriteRenderer spriteRenderer = stain.GetComponent<SpriteRenderer>();
            if (spriteRenderer != null)
            {
                spriteRenderer.color = startingColor;
            }
            
            stain.SetActive(true);
        }
        
        // Subscribe to gamepad connected/disconnected events
        GameHandler.GameManager.OnGamepadConnected += OnGamepadConnected;
        // Kept paired with the unsubscriptions in OnDisable so handlers never pile up across
        // re-enables.
        GameHandler.GameManager.OnGamepadDisconnected += OnGamepadDisconnected;
    }

    private void OnDisable()
    {
        // Unsubscribe from gamepad connected/disconnected events
        GameHandler.GameManager.OnGamepadConnected -= OnGamepadConnected;
        GameHandler.GameManager.OnGamepadDisconnected -= OnGamepadDisconnected;
    }

    private void Update()
    {
        // While the ghost controller is active, the player's own input must not clean anything, so
        // the whole frame is skipped.
        if (GhostController != null && GhostController.Active)
            return;

        // Wiping is driven only by a held left mouse button. brushHead is not null-checked here,
        // so it must be assigned whenever brush is.
        if (brush != null && Mouse.current != null && Mouse.current.leftButton.isPressed)
        {
            ShapeOverlapController overlapController = brushHead.GetComponent<ShapeOverlapController>();
            if (overlapController != null)
            {
                // Returns the stain the brush head currently overlaps, or null when none
                // qualifies. Wipe runs once when the brush head starts overlapping a stain.
                GameObject stainTouched = overlapController.CheckCleanCompletion();
                if (stainTouched != null)
                {
                    if (!wasOverlappingStain || stainTouched != lastOverlappedStain)
                    {
                        Wipe(stainTouched);
                    }
                    wasOverlappingStain = true;
                    lastOverlappedStain = stainTouched;
                }
                else
                {
                    wasOverlappingStain = false;
                    lastOverlappedStain = null;
                }
            }
        }
        else
        {
            wasOverlappingStain = false;
            lastOverlappedStain = null;
        }
    }

    public void PickUpBrush(GameObject item)
    {
        brushDrag = item.GetComponentInChildren<DraggableItem>();
        brushPos = item.transform.position;
        
       // While the brush is held, the panel blocks raycasts. Releasing the button turns this off
       // again.
       canvasGroup.blocksRaycasts = true;
    }

    public void ReleaseMouseButton()
    {
        // The brush stops being a raycast target so it does not catch pointer events meant for
        // what lies beneath it.
        brush.GetComponent<Image>().raycastTarget = false;

        // Snaps back to the position captured in PickUpBrush. Without a prior pickup, brushPos is
        // the zero vector.
        brush.transform.position = brushPos;
        canvasGroup.blocksRaycasts = false;
    }

    public void Wipe(GameObject stain)
    {
        // The RectTransform lookup is null-conditional, but stain itself must be non-null.
        Debug.Log($"Wipe called for stain: {stain.name}, pos: {stain.transform.position}, canvasPos: {stain.GetComponent<RectTransform>()?.anchoredPosition}");
        
        // Check if GameConsole is active - if so, don't wipe at all
        if (GameConsoleController.instance != null && GameConsoleController.instance.active)
        {
            Debug.Log("Wipe blocked: GameConsole is active");
            return; // Don't wipe, don't show clean animation - just return completely
        }
        
        // Check if the stain is currently being dragged
        var draggable = stain.GetComponent<DraggableItem>();
        // A stain that is being dragged is left untouched, with no sound or animation.
        if (draggable != null && draggable.isDragging)
        {
            Debug.Log("Wipe blocked: stain is being dragged");
            return; // Don't wipe, don't show clean animation - just return completely
        }
        
        // Get or update the sprite renderer
        SpriteRenderer ren = stain.GetComponent<SpriteRenderer>();
        BoxCollider2D collider = stain.GetComponent<BoxCollider2D>();

        // Force the stain to be visible before starting the wipe
        // This ensures the motion is visible even if the stain was previously hidden
        stain.SetActive(true);
        ren.enabled = true; // Ensure the sprite renderer is enabled
        // The stain starts from white so the wipe animation is visible even if it was previously
        // tinted.
        ren.color = Color.white; // Ensure the stain is white first so we can see the motion

        // Only pick random wipe sound if one isn't assigned
        if (GameAudioPlayer == null)
        {
            // The integer Range excludes its upper bound, so any clip index is possible. An empty
            // clip array throws here. Once a clip is set, every later wipe reuses it.
            int randomAudio = UnityEngine.Random.Range(0, audioClipWipes.Length);
            GameAudioPlayer = audioClipWipes[randomAudio];
        }
        StartAudio();

        // Show brush while cleaning
        brush.GetComponent<Image>().sprite = brushHead.GetComponent<ShapeOverlapController>().heavyClean;
        brush.GetComponent<Image>().raycastTarget = true;
        Vector3 stainPos = stain.transform.position;

        // Set a high z-coordinate to ensure the brush appears on top of the school clean floor
        stainPos.z = -20f;
        // The brush is placed over the stain, using z = -20 to draw in front of the stain.
        brush.transform.position = stainPos;

        // Schedule the clean completion to handle the animation
        brush.GetComponent<Prefabs.UI.Task_Panels.Common.ScheduledTask>().CleanAndComplete(.7f);
    }

    private void ResetStain()
    {
        // Cancels any clean still pending from the 0.7 s CleanAndComplete scheduled in Wipe.
        brush.GetComponent<ScheduledTask>().CancelTask();
        // Requires normalMopTextures to hold at least five entries.
        brush.GetComponent<Image>().sprite =
            brushHead.GetComponent<ShapeOverlapController>().normalMopTextures[4];
        brush.GetComponent<Image>().raycastTarget = false;
    }
    
    private void CheckWinCondition()
    {
        // We're no longer hiding the stains at completion
        Debug.Log("Stains will remain visible after cleaning");
    }

    /// <summary>
    /// Declared with new, so it hides the base member and is reached only through this type or the
    /// event subscription.
    /// </summary>
    public new void OnGamepadConnected()
    {
        cursorObject.SetActive(true);
    }

    public new void OnGamepadDisconnected(bool closingPanel)
    {
        // The reconnect coroutine is skipped when the panel is closing, because a coroutine cannot
        // be started on an object that is being deactivated.
        if (!closingPanel) StartCoroutine(HandleGamepadDisconnected()); 
        cursorObject.SetActive(false);
    }
}
