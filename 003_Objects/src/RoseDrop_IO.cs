/*
 * Lets the player drag a rose image inside the task panel and finishes the task when the rose hits
 * its target while moving downward. OnEnable registers the rose with mainPanel as a draggable item
 * and adds this panel as a gamepad cursor listener, which OnDisable removes. The release check
 * then runs from Update and from each gamepad cursor update. HitTarget ends any grab, unregisters
 * the rose and starts the shrink-and-complete coroutine.
 */
using System.Linq;
using AmongUsClone;
using GameAnalyticsSDK;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Prefabs.UI.Task_Panels.Common;

public partial class RoseDrop_IO : DraggableTaskPanel, GamepadCursor.IGamepadCursor, GamepadCursor.IGamepadCursorUpdate
{
    [Header("Refs")]
    [SerializeField] private Image rose;
    [SerializeField] private Transform groundMask;
    
    [Header("Sound")]
    [SerializeField] private AudioSource soundSource;
    [SerializeField] private AudioClip[] sfxList;
    
    private Vector3 roseLocalPosition;
    private DraggableItem roseItem;

    #region GamepadCursorInterface
    
    /// <summary>
    /// Gamepad cursor updates get the same release check that Update runs for the mouse.
    /// </summary>
    public void OnGamepadUpdate() { CheckForRoseRelease(); }
    
    #endregion

    protected override void Awake()
    {
        base.Awake();
        roseLocalPosition = rose.transform.localPosition;
    }

    protected override void OnEnable()
    {
        roseLocalPosition = rose.transform.localPosition;
        base.OnEnable();
        roseItem = mainPanel.AddDraggableItem(rose, AllowedDropAreas);
        GamepadCursor.AddGamepadCursorListener(this);
    }

    private void OnDisable() { GamepadCursor.RemoveGamepadCursorListener(this); }

    private void Update()
    {
        CheckForRoseRelease();
    }

    public void HitTarget()
    {
        // Only a hit while direction.y is negative counts; upward or level movement is ignored.
        if (direction.y >= 0) return;
        if (roseItem.IsGrabbed)
        {
            EndDrag(roseItem, true);
        }
            
        mainPanel.RemoveDraggableItem(roseItem);
        StartCoroutine(ShrinkRoseAndComplete());
    }

    private void CheckForRoseRelease()
    {
        // There is nothing to check until OnEnable has registered the rose.
        if (roseItem == null) return;

        Vector2 centerPoint;

        if (GamepadCursor.Instance.IsActive())
        {
            centerPoint = GamepadCursor.Instance.GetCursorRect().position;
        }
        else
        {
            Vector3 rWorldMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            centerPoint = new Vector2(rWorldMousePos.x, rWorldMousePos.y);
        }
        
        // Because && binds tighter than ||, the rose stays put if it is grabbed, over an allowed
        // drop area, or released inside mainFrame; only a release outside all of these resets it
        // to its start.
        if (mainFrame.rect.Contains(mainFrame.InverseTransformPoint(centerPoint)) && !roseItem.IsGrabbed ||
            AllowedDropAreas.Any(area => area.IsPointInDraggableItem(centerPoint)) || roseItem.IsGrabbed)
        {
            mainPanel.EndDrag(roseItem);
            return;
        }
        
        ResetDraggableItemToStart(roseItem);
        mainPanel.EndDrag(roseItem);
    }

    public void GrabRose(bool grabbed)
    {
        if (grabbed) { mainPanel.BeginDrag(roseItem); }
        else { EndDrag(roseItem, true); }
    }

    public void OnGamepadConnected()
    {
        if (roseItem == null)
            return;
        
        // On gamepad connect, the rose jumps to a point inside the interactable area.
        roseItem.Image.transform.position = GetAnImagePointInInteractableArea();
    }

    public void OnGamepadDisconnected(bool closingPanel)
    {
        
    }
    
    private void PlayDropRoseSound()
    {
        if (!soundSource || sfxList == null || sfxList.Length == 0) return;
        
        // Random.Range with ints excludes the upper bound, so three clips give index 0, 1 or 2.
        var clipIndex = Random.Range(0, sfxList.Length);
        if (sfxList.Length == 1) clipIndex = 0;
        AudioClip clip = sfxList[clipIndex];
        soundSource.PlayOneShot(clip);
    }
}
