using System;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using Prefabs.UI.Task_Panels.Common;
using System.Collections.Generic;
using System.Linq;

///<summary>
///This panel contains functionality for collecting dishes.
///</summary>
public partial class CollectDishes : DraggableTaskPanel, GamepadCursor.IGamepadCursor, GamepadCursor.IGamepadCursorUpdate
{
    /// <summary>
    /// Tray target that dishes are parented to when dropped.
    /// </summary>
    [SerializeField] private RectTransform trayAnchor;
    [SerializeField] private DishGroup[] dishes;
    [SerializeField] SfxGroup sfx;

    /// <summary>
    /// A generic item to be dragged.
    /// </summary>
    [NonSerialized] public DraggableItem genericItem;
    
    private GameObject grabbedObject;
    
    /// <summary>
    /// Locks task incomplete until objects are locked
    /// </summary>
    [NonSerialized] public List<GameObject> lockedObjects = new List<GameObject>();
    
    private float completed;
    private Vector3 trayPos;
    
    /// <summary>
    /// Initializes the draggable panel and shuffles the order of the dish groups.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        System.Random rnd = new System.Random();
        // Shuffled once per instance so the order gamepad dishes are offered in changes each game.
        dishes = dishes.OrderBy(x => rnd.Next()).ToArray();
    }
    
    /// <summary>
    /// Prepares the locked object list and caches the tray position.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();

        if (lockedObjects == null)
            lockedObjects = new List<GameObject>();
        
        trayPos = trayAnchor.transform.position;
    }

    /// <summary>
    /// Detects a gamepad disconnect when the panel is closed.
    /// </summary>
    private void OnDisable()
    {
        DetectGamepadDisconnect();
    }

    /// <summary>
    /// Main Update() loop.
    /// 
    /// Checks if the pickup area is being hovered over by the dragged item and if so,
    /// moves the item onto the tray.
    /// </summary>
    void Update()
    {
        if (grabbedObject != null && isDragging && dropArea.isDetected)
        {
            // Parenting to the tray with a zero local position stacks every dish on the anchor at
            // double scale.
            grabbedObject.transform.SetParent(trayAnchor.transform);
            grabbedObject.transform.localPosition = Vector3.zero;
            grabbedObject.transform.localScale = new Vector3(2f, 2f, 2f);
            grabbedObject.transform.Rotate(Vector3.zero);
            
            // Reset so a single detection moves only one dish.
            dropArea.isDetected = false;
            grabbedObject = null;
            sfx.PlaySfx();
            completed++;
            CheckAllCollected();
        }
    }

    /// <summary>Every dish taken from its group onto the tray completes the task.</summary>
    private bool CheckAllCollected()
    {
        if (dishes.Any(dish => dish.dragFolder.transform.childCount > 0))
            return false;
        CompleteTask();
        return true;
    }
    
    /// <summary>
    /// Picks up specified item. Sets it as the grabbed object, while locking it by tracking it
    /// in a list of locked objects.
    /// </summary>
    /// <param name="item">The object to be picked up.</param>
    public void PickUpItem(GameObject item) 
    {
        grabbedObject = item;
        // Every picked-up dish is tracked, including ones moved onto the tray automatically.
        lockedObjects.Add(grabbedObject);
    } 
    public GamepadCursor GetGamepadCursor() { return cursorLocator; }
    
    public void OnGamepadConnected()
    {
    }

    
    /// <summary>
    /// When a gamepad is disconnected from the game, moves the remaining dishes onto the tray.
    /// </summary>
    public void OnGamepadDisconnected(bool closingPanel)
    {
        if (grabbedObject != null)
        {
            cursorLocator.ActivateCursor(grabbedObject.transform.position);
        }
        else
        {
            for (int x = 0; x < dishes.Length; x++)
            {
                if (dishes[x].dragFolder.transform.childCount > 0)
                {
                    cursorLocator.ActivateCursor(dishes[x].dragFolder.transform.GetChild(0).GetComponent<RectTransform>().position);
                    break;
                }
            }
        }
        
        // None of the objects are marked complete, so we need to fake their completion:
        // Close enough to the tray, make them stack up nicely:
        
        GameObject heldObject = grabbedObject;
        foreach (DishGroup dish in dishes)
        {
            // While there are objects to pick up
            while (dish.dragFolder.transform.childCount > 0)
            {
                GameObject nextObject = dish.dragFolder.transform.GetChild(0).gameObject;
                
                grabbedObject = nextObject;
                lockedObjects.Add(grabbedObject);
                
                grabbedObject.transform.SetParent(trayAnchor.transform);
                
                grabbedObject.transform.localPosition = Vector3.zero;
                
                grabbedObject.transform.localScale = new Vector3(2f, 2f, 2f);
                grabbedObject.transform.Rotate(Vector3.zero); 
                completed++;
                
                grabbedObject = null;
            }
        }

        grabbedObject = heldObject;

        // If the player moved the plates off the tray check if grabbedObject is set (that means there is an object being dragged);
        if(grabbedObject !=null)
        {
            grabbedObject.transform.SetParent(trayAnchor.transform);
            grabbedObject.transform.localPosition = Vector3.zero;
            
            grabbedObject.transform.localScale = new Vector3(2f, 2f, 2f);
            grabbedObject.transform.Rotate(Vector3.zero); 
            completed++;
        }
        CheckAllCollected();
    }
    
    public void OnGamepadUpdate()
    {
        if (grabbedObject != null)
        {
            cursorLocator.UpdateCursorPos(grabbedObject.transform.position);

            // Pressing the flyout input drops the held dish onto the tray and moves the cursor to
            // the next dish.
            if (gamepadControls.ReturnFlyoutInput())
            {
                grabbedObject.transform.SetParent(trayAnchor.transform);
                grabbedObject.transform.localPosition = Vector3.zero;
                
                grabbedObject.transform.localScale = new Vector3(2f, 2f, 2f);
                grabbedObject.transform.Rotate(Vector3.zero); 
                completed++;
                // The last dish leaves none to point the cursor at.
                if (CheckAllCollected()) { grabbedObject = null; return; }

                Image nextDish = GetDishObject();
                if (nextDish != null)
                    cursorLocator.ActivateCursor(nextDish.rectTransform.position);
                
                grabbedObject = null;
            }
        }
        else // for when a dish is grabbed after initialization
        {
            Image nextDish = GetDishObject();
            if (nextDish != null)
                cursorLocator.UpdateCursorPos(nextDish.rectTransform.position);
        }
    }

    /// <summary>
    /// Removes empty groups from dishes, then returns the first dish left; if all groups are empty,
    /// returns null.
    /// </summary>
    private Image GetDishObject()
    {
        dishes = dishes.Where(x => x.dragFolder.transform.childCount > 0)
            .ToArray();
        
        if (dishes.Length == 0)
            return null;

        DishGroup dish = dishes[0];
        GameObject dishObject = dish.dragFolder.transform.GetChild(0).gameObject;
        RectTransform rect = dishObject.GetComponent<RectTransform>();
        Image dishImage = rect.GetComponent<Image>();

        // The same flyout press that targets a dish also picks it up.
        if (gamepadControls.ReturnFlyoutInput())
        {
            PickUpItem(dishObject);
        }
        else
        {
            cursorLocator.ActivateCursor(dishImage.rectTransform.position);
        }

        return dishImage;
    }
}
