using System;
using Handlers.GameHandlers.TaskHandlers;
using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// The evidence panels' drag game, played with the mouse or a gamepad: the panel's draggable items, the one
/// held, the gamepad slot the panel is bound to (-1 for none), the close button's stored place, and the
/// panel's tutorial.
/// </summary>
public abstract partial class DraggableTaskPanel
{
    /// <summary>The panel's draggable items.</summary>
    protected DraggableItem[] draggables;

    /// <summary>The gamepad slot the panel is bound to; -1 for none.</summary>
    protected int gamepadIndex = -1;

    /// <summary>Set once the panel's task is done.</summary>
    protected bool done;

    /// <summary>The item held now; null when none is.</summary>
    protected DraggableItem currentDragging;

    /// <summary>Where the close button was before an item borrowed its place.</summary>
    protected Vector3 storedClosePosition = new Vector3(float.NaN, float.NaN);

    /// <summary>The evidence items the gamepad moves between, and the one it starts on.</summary>
    protected RectTransform[] evidenceItems = new RectTransform[0];

    private Vector2 grabPosition;
    private TutorialCanvas tutorial;

    /// <summary>The panel's tutorial (its own, or one made for it).</summary>
    protected TutorialCanvas tutorialCanvas => tutorial != null ? tutorial
        : tutorial = GetComponentInChildren<TutorialCanvas>(true) ?? gameObject.AddComponent<TutorialCanvas>();

    /// <summary>True once the held item left the place it was grabbed at.</summary>
    protected bool didMove => currentDragging?.item != null && currentDragging.item.anchoredPosition != grabPosition;

    /// <summary>Grabs the item (with the mouse or the gamepad's cursor): it is the one held now.</summary>
    protected void GrabItemGamepad(DraggableItem draggable)
    {
        currentDragging = draggable;
        if (draggable?.item == null)
            return;
        grabPosition = draggable.item.anchoredPosition;
        draggable.isDragging = true;
        draggable.FollowMouse = true;
        tutorialCanvas.ShowTutorial(0);
    }

    /// <summary>Lets go of the item, which goes back to its place.</summary>
    protected void ReleaseItem(DraggableItem draggable, Vector2 origin) =>
        ReleaseItem(draggable, released => released.transform.localPosition = origin);

    /// <summary>Lets go of the item: onRelease gets its object, then done runs.</summary>
    protected void ReleaseItem(DraggableItem draggable, Action<GameObject> onRelease, Action onDone = null)
    {
        if (draggable != null)
        {
            draggable.isDragging = false;
            draggable.FollowMouse = false;
            if (draggable.item != null)
                onRelease?.Invoke(draggable.item.gameObject);
        }
        if (currentDragging == draggable)
            currentDragging = null;
        onDone?.Invoke();
    }

    /// <summary>Points the panel's gamepad helper at the item (its rect is the one selected).</summary>
    protected void UpdateGamepadTaskHelper(DraggableItem draggable)
    {
        var helper = GetComponentInChildren<GamepadTaskHelper>(true);
        if (helper != null && draggable?.item != null)
            helper.SelectSubItem(draggable.item);
    }

    /// <summary>Lets the gamepad move between the evidence items, starting on the one at itemIndex.</summary>
    protected void EnableEvidenceTaskGamepad(RectTransform[] itemDetails, bool spriteGame, int itemIndex, bool isInvestigation)
    {
        evidenceItems = itemDetails ?? new RectTransform[0];
        var helper = GetComponentInChildren<GamepadTaskHelper>(true);
        if (helper != null)
        {
            helper.spriteGame = spriteGame;
            helper.subItems.Clear();
            helper.subItems.AddRange(evidenceItems);
            helper.isInvestigation = isInvestigation;
        }
        gamepadIndex = itemIndex;
    }

    /// <summary>Shows the sprite game with the pictures to sort (shown now, or only made ready).</summary>
    protected void AlertSpriteGame(Sprite[] sprites, bool show, bool playSound)
    {
        var game = TaskManager.Instance.SpriteGame;
        game.sprites = sprites ?? new Sprite[0];
        if (show)
            game.gameObject.SetActive(true);
        if (playSound && audioSource != null && TaskPanelHandler.ProgressClip != null)
            audioSource.PlayOneShot(TaskPanelHandler.ProgressClip);
    }

    /// <summary>Takes the gamepad from the panel (it is done); the task may complete and its sound play.</summary>
    protected void DisableGamepadTask(bool sendMessageOnComplete, bool playCompleteSfx)
    {
        gamepadIndex = -1;
        currentDragging = null;
        if (playCompleteSfx && audioSource != null && TaskPanelHandler.ProgressClip != null)
            audioSource.PlayOneShot(TaskPanelHandler.ProgressClip);
        if (sendMessageOnComplete)
            SendMessageTaskComplete();
    }

    /// <summary>Tells the game the task is complete, and closes the panel.</summary>
    protected void SendMessageTaskComplete()
    {
        done = true;
        CompleteAndClose();
    }

    public partial class DraggableItem
    {
        /// <summary>The item's rect.</summary>
        public RectTransform item => heldItem;

        /// <summary>Whether the item may be taken out of the panel.</summary>
        public bool handleOutside;

        /// <summary>Whether the gamepad's cursor may pick the item up.</summary>
        public bool gamepadEnabled;

        /// <summary>An item of the panel: its rect, whether it may leave the panel and whether the gamepad may hold it.</summary>
        public DraggableItem(RectTransform item, DraggableTaskPanel parent, bool handleOutside = true, bool gamepadEnabled = false)
            : this(parent)
        {
            heldItem = rect = item;
            this.handleOutside = handleOutside;
            this.gamepadEnabled = gamepadEnabled;
        }
    }
}
