/*
 * Runs a purchase panel where the player drags the cash onto a pay trigger. A successful payment
 * flags the purchase, spawns a poof, switches the animator and finishes the task after two
 * seconds. Update and FixedUpdate animate the items, and once payment is made the cash loops a
 * fade-and-rise. The gamepad path grabs the cash, keeps it under the cursor and drops it on button
 * South, sharing the one DraggableItem with the public pick-up and drop calls.
 */
using static GamepadCursor;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Godzilla {
public class BuyManga_IO : DraggableTaskPanel, IGamepadCursor, IGamepadCursorUpdate {
	private const byte DRAGGABLE_ITEMS_COUNT = 2;
	private const float MANGA_OBTAINED_Y_POSITION = -315f;
	private const float ITEM_IDLE_BOBBING_STRENGTH = 0.2f;
	private const float ARROW_IDLE_BOBBING_STRENGTH = 0.12f;
	private const float CASH_ANIMATION_SPEED = 0.1f;

	[SerializeField] private Image cash;
	[SerializeField] private Image manga;
	[SerializeField] private Image arrow;
	[SerializeField] private Image payTrigger;
	[SerializeField] private GameObject poofPrefab;
	[SerializeField] private AudioClip poofClip;
	[SerializeField] private AudioClip cashRegisterClip;

	private bool isMangaPaidedFor;

	private Vector2[] itemStartPosition;
	private DraggableItem drag;

	protected override void Awake() {
		// Index 0 is the cash's world start position, used both to reset the cash and to tell
		// whether it has moved.
		itemStartPosition = new Vector2[] { cash.rectTransform.position, manga.rectTransform.position };
		drag = new DraggableItem(Camera);
	}

	protected override void OnEnable() {
		TaskPanelOpenClip = null;

		SoundManager.SpawnForegroundLoopingSound(transform.parent, FaceAction.GetSoundDescriptor('H'));
	}

	private void OnDisable() {
		GamepadCursorManager.GamepadHandler.RemoveGamepadAccess(this);
	}

	private void Update() {
		// Before payment the manga sits near local y -315 with a small sine bob. Afterwards the
		// cash loses 0.1 alpha and rises 0.1 units each frame, so after about ten frames it
		// returns to start and rings the register again, looping for as long as the panel runs.
		if(!isMangaPaidedFor)
			manga.rectTransform.localPosition = new Vector3(0,  MANGA_OBTAINED_Y_POSITION + (Mathf.Sin(Time.time + 70f) * ARROW_IDLE_BOBBING_STRENGTH));
		else {
			cash.color = cash.color - new Color(0, 0, 0, 0.1f);
            cash.rectTransform.position = new Vector3(cash.rectTransform.position.x, cash.rectTransform.position.y + CASH_ANIMATION_SPEED);

            // Check if opacity reached 0: return item to start position if true
            if(cash.color.a <= 0) {
                cash.color = new Color(1, 1, 1, 1);
                cash.rectTransform.position = itemStartPosition[0];

				SoundManager.SpawnForegroundSound(transform.parent, cashRegisterClip);
			}

            manga.rectTransform.localPosition = new Vector2(0, (Mathf.Sin(Time.time * 5) * 5) + 60);
        }

		// Don't spin arrow when the player item is being dragged:
		if(!drag.isDragging)
			arrow.rectTransform.eulerAngles += new Vector3(0, 0, -1.2f);
	}

	/// <summary>
	/// Small sine tilts of 0.2 degrees; the different phase offsets keep the three items out of
	/// step.
	/// </summary>
	private void FixedUpdate() {
		// Idle bobbing animation for items:
		cash.rectTransform.localEulerAngles = new Vector3(0, 0, Mathf.Sin((Time.time + 10f) * 2f) * ITEM_IDLE_BOBBING_STRENGTH);
		arrow.rectTransform.localEulerAngles = new Vector3(0, 0, Mathf.Sin((Time.time + 90f) * 2f) * ITEM_IDLE_BOBBING_STRENGTH);
		manga.rectTransform.eulerAngles = new Vector3(0, 0, Mathf.Sin((Time.time + 200f) * 2f) * ITEM_IDLE_BOBBING_STRENGTH);
	}

	public void PickUpItem(Image item) {
        drag.StartDragging(item);
    }

	public void DropItem() => drag.StopDragging(false);

	public void CheckToPayForManga() {
		// Check that wallet's payTrigger is aligned with magazine arrow
        if(Vector3.Distance(cash.rectTransform.position, payTrigger.rectTransform.position) <= 100f) {
            drag.StopDragging(false);

            isMangaPaidedFor = true;

            // Make poof and open manga
            GameObject poof = Instantiate(poofPrefab, transform.parent);
            SoundManager.SpawnForegroundSound(transform.parent, poofClip);
            Destroy(poof, 4f);

            GetComponent<Animator>().SetInteger("AnimationIndex", 1);
            manga.rectTransform.localPosition = new Vector2(0, 60);
            // The paid manga shows a moment, then the task is done.
            StartCoroutine(Done(2f));
        }
	}

	public void OnGamepadConnected() { }

	public void OnGamepadUpdate() {
        // Only allow A button press to grab when item not already dragging
		if(!drag.isDragging && InputFlow.GetGamepadButtonDown(GamepadButton.ButtonSouth)) PickUpNextItem();
		else if(drag.isDragging) {
			// While dragging, the item is pinned to the cursor on each update, before the drop
			// check.
			drag.heldItemTransform.position = GamepadCursor.transform.position;
			if(InputFlow.GetGamepadButtonDown(GamepadButton.ButtonSouth))
				DropItem();
		}
	}

	public void OnGamepadDisconnected(bool closingPanel) {
		if(!closingPanel && drag.isDragging) DropItem();
	}

	private void PickUpNextItem() {
		// First item always the cash
		Image nextItemToBeGrabbed;
		// While the cash is still exactly at its start position it is grabbed at once. Once it has
		// moved, it is only grabbed if the cursor is within 50 units of it; otherwise PickUpItem
		// receives null.
		if(cash.rectTransform.position != (Vector3)itemStartPosition[0])
			nextItemToBeGrabbed = GamepadGrabNextToyBox();
		else
			nextItemToBeGrabbed = cash;
		PickUpItem(nextItemToBeGrabbed);
	}

	private Image GamepadGrabNextToyBox() => Vector3.Distance(cash.rectTransform.position, GamepadCursor.transform.position) <= 50f ? cash : null;
}
}
