/*
 * Runs a dusting mini-game panel: the player drags a duster over dust images, and each dust image
 * that is touched while still exactly Color.white is faded to dustAlpha, which counts as cleaned.
 * Awake caches the duster's item and start position before the base setup, and OnEnable puts the
 * duster back, rebuilds the dust collider list and starts a short pickup delay. Update turns mouse
 * or gamepad-cursor input into press, hold and release steps, moving the duster and testing a
 * shifted copy of its head bounds against each dust collider. BrushDirt fades the dust, swaps the
 * duster sprite, plays the sound and pauses dragging, then runs the win check.
 */
using Managers.GameManagers;
using UnityEngine;
using UnityEngine.UI;
using Prefabs.UI.Task_Panels.Common;
using System.Linq;
using static GamepadCursor;

public class DustGeneric : DraggableTaskPanel
{
    /// <summary>
    /// Each dust object needs an Image and a BoxCollider2D; an Image whose color equals Color.white
    /// counts as uncleaned, any other color as cleaned.
    /// </summary>
    [SerializeField] private GameObject[] dusts;
    [SerializeField] private AudioClip brushNoise;
    [SerializeField] private GameObject duster;
    [SerializeField] private Collider2D dusterHead;
    /// <summary>
    /// Only index 1, the brushing frame, is read here, so the array needs at least two entries.
    /// </summary>
    [SerializeField] private Sprite[] dusterSprites;
    /// <summary>
    /// If this were 1, new Color(1,1,1,1) would still equal Color.white, so cleaned dust would
    /// never count as done.
    /// </summary>
    [SerializeField] private float dustAlpha;
    
    /// <summary>
    /// World position captured in Awake and written back on every enable and release.
    /// </summary>
    private Vector3 dusterPos;

    //objects to be selected
    private DraggableItem dusterItem;
    /// <summary>
    /// Rebuilt from dusts on each enable in the same order; only the no-argument BrushDirt reads
    /// it.
    /// </summary>
    private BoxCollider2D[] dustColliders;

    //timers
    private float resetDuster;
    /// <summary>
    /// resetDuster pauses the held-button branch of Update for 0.2 s after each cleaning;
    /// dusterUsable blocks PickUpBrush for 0.25 s after enabling, e.g. enabled at 10.0 s, pickups
    /// work from 10.25 s.
    /// </summary>
    private float dusterUsable;
    
    protected override void Awake()
    {
        // draggableItems is indexed before base.Awake runs, so it must already hold at least one
        // item.
        dusterItem = draggableItems[0];
        
        dusterPos = duster.transform.position;
        
        base.Awake();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        
        duster.transform.position = dusterPos;
        duster.GetComponent<RectTransform>().rotation = Quaternion.identity;
        
        // Every dust object must carry a BoxCollider2D.
        dustColliders = dusts.Select(dust => dust.GetComponent<BoxCollider2D>()).ToArray();
        
        dusterUsable = Time.time + 0.25f;

        // With no argument this scans every dust collider, and it also runs the win check once on
        // each enable.
        BrushDirt();
        
        //Enable dusterGameController
        if (GamepadCursorManager.Instance.IsGamepadConnected())
        {
            // Hands the gamepad handler to this panel only when a gamepad is connected at enable
            // time.
            gameObject.GetComponent<GamepadControllerHandler>().IsThisPanel();
        }
    }

    private void OnDisable()
    {
        // Clear cursor if actively being used
        GamepadCursor.Disable(this);
    }
    
    /// <summary>
    /// Press, hold and release are exclusive branches, so a frame that starts a drag does not move
    /// the duster or brush.
    /// </summary>
    void Update()
    {
        //pressed mouse down
        if (Input.GetMouseButtonDown(0) && isActiveAndEnabled)
        {
            //Check items for overlap
            if (dusterItem.IsOverlappingMouse())
            {
                dusterItem.DragItem(Input.mousePosition, false);
            }
            else if (GamepadCursorManager.Instance.IsGamepadConnected() && ControllerObjOverList())
            {
                // A gamepad grab starts from the active element's position instead of the mouse
                // position.
                dusterItem.DragItem(GetActiveElementRectTransform().position, false);
                ControllerGrabbingItem(true);
            }
            else if (GamepadCursorManager.Instance.IsGamepadConnected() && GamepadCursorManager.Instance.GetCursor().gameObject == this.gameObject)
            {
                // A press while the gamepad cursor belongs to this panel but is not over the
                // duster moves the cursor to the fixed point (820, 130).
                GamepadCursorManager.Instance.GetCursor().Move(new Vector2(820f, 130f));
            }
        }
        //holding mouse down
        else if (Input.GetMouseButton(0) && isActiveAndEnabled && resetDuster <= Time.time)
        {
            //dragging item
            if (dusterItem.isDragging)
            {
                // The held branch is skipped until resetDuster has passed, so the duster freezes
                // for 0.2 s after each cleaning.
                if (GamepadCursorManager.Instance.IsGamepadConnected() && GamepadCursorManager.Instance.GetCursor().gameObject == this.gameObject)
                {
                    duster.transform.position =
                            GamepadCursorManager.Instance.GetCursor().PostUpdate(this.dusterItem, false,
                                this.dusterItem.ItemListing.GetButtonClick(),
                                GetActiveElementRectTransform().rect, false, false, ref isOverTask, DraggableTasks, ref clickDown) + Vector3.up * 30f;
                    
                }
                else
                {
                    // The duster is drawn 30 units above the pointer in both input modes.
                    duster.transform.position = Input.mousePosition + Vector3.up * 30f;
                }
                
                // Bounds is a struct, so this is a copy; shifting it does not move the real
                // collider.
                Bounds dustBounds = dusterHead.bounds;
                
                float tempY = dustBounds.center.y;
                // The test box sits 20 units below the head, e.g. a head centred at y 300 is
                // tested at y 280.
                dustBounds.center = new Vector2(dustBounds.center.x, tempY -20);
                
                foreach (GameObject dust in dusts)
                {
                    Image dirtImg = dust.GetComponent<Image>();
                    BoxCollider2D dirtCollider = dust.GetComponent<BoxCollider2D>();
                    
                    // The white check skips dust already faded, so each dust is brushed at most
                    // once.
                    if (dusterItem.isDragging && dirtCollider.bounds.Intersects(dustBounds) && dirtImg.color == Color.white)
                        BrushDirt(dirtImg);
                }
            }
            
        }
        //released mouse down
        else if (Input.GetMouseButtonUp(0) && isActiveAndEnabled && (dusterItem.isDragging))
        {
            ReleaseBrush();
        }
    }
    
    //--------------------------------------------Functions-----------------------------------------------

    private void BrushDirt(Image dirt = null)
    {
        // Null means scan all cached colliders; otherwise only the given dust is tested, and
        // IsTouching is still required even after the bounds test in Update.
        if (dirt == null)
        {
            foreach (Collider2D dirtCollider in dustColliders)
            {
                //Check overlap and dust color (to prevent same collider detection)
                if (dusterHead.IsTouching(dirtCollider) && dirtCollider.gameObject.GetComponent<Image>().color == Color.white)
                {
                    dirtCollider.gameObject.GetComponent<Image>().color = new Color(1, 1, 1, dustAlpha);
                    
                    //animate
                    duster.GetComponent<Image>().sprite = dusterSprites[1];
                    
                    //Reset brush back
                    resetDuster = Time.time + 0.2f;
                    
                    //Play brush sound
                    AudioSource.PlayClipAtPoint(brushNoise, dirtCollider.gameObject.transform.position, AppData.Instance.SfxVolume);
                }
            }
        }
        else
        {
            //Check overlap and dust color (to prevent same collider detection)
            BoxCollider2D dirtCollider = dirt.GetComponent<BoxCollider2D>();
            if (dusterHead.IsTouching(dirtCollider) && dirtCollider.gameObject.GetComponent<Image>().color == Color.white)
            {
                dirtCollider.gameObject.GetComponent<Image>().color = new Color(1, 1, 1, dustAlpha);
                
                //animate
                duster.GetComponent<Image>().sprite = dusterSprites[1];
                
                //Reset brush back
                resetDuster = Time.time + 0.2f;
                
                //Play brush sound
                AudioSource.PlayClipAtPoint(brushNoise, dirtCollider.gameObject.transform.position, AppData.Instance.SfxVolume);
            }
        }
        
        // Runs after every call, even when nothing was cleaned.
        CheckWinCondition();
    }
    

    private void CheckWinCondition()
    {
        // All on an empty dusts array is true, so a panel with no dust completes on enable.
        bool win = dusts.All(dust => dust.GetComponent<Image>().color != Color.white);

        if (win)
        {
            #region Events

            // The task-completed event is raised only when completionEvent is set; CompletedTask
            // runs either way.
            if (completionEvent)
                GameManager.Instance.eventInformation.TaskCompleted();

            #endregion

            CompletedTask();
        }
    }
    
    //-----------------------------Event Functions---------------------------------
    
    public void PickUpBrush()
    {
        // Calls inside the 0.25 s window after enabling are ignored.
        if (dusterUsable <= Time.time)
        {
            // The duster jumps to the fixed point (850, 150) before the drag starts from the mouse
            // position.
            duster.transform.position = new Vector3(850f, 150f, 0);
            dusterItem.DragItem(Input.mousePosition, false);
            duster.GetComponent<RectTransform>().rotation = Quaternion.identity;
            // The head collider is only enabled between pickup and release.
            dusterHead.enabled = true;
            AudioSource.PlayClipAtPoint(brushNoise, dusterHead.transform.position, AppData.Instance.SfxVolume);
        }
    }
    
    public void ReleaseBrush()
    {
        // Drops the item, restores position and rotation, turns off the head collider and ends
        // controller grabbing.
        dusterItem.DropItem(false);
        duster.transform.position = dusterPos;
        duster.GetComponent<RectTransform>().rotation = Quaternion.identity;
        dusterHead.enabled = false;
        ControllerGrabbingItem(false);
    }
}
