/*
 * Runs a staged take-away task in which the player drags images off the panel. removedObject holds
 * the stage: 0 while the first object is in place, 1 after it is collected, and -1 once the
 * stage-1 object is collected, which completes the task. GrabObject starts a drag and a grab
 * cooldown. Update calls CollectObject every frame while dragging once the cooldown has run out,
 * and FixedUpdate counts the cooldown down and re-enables the drag item. CollectObject either
 * removes the current object with a poof effect or, when the pointer is too far away, ends the
 * drag and puts the held object back to its reset transform for the stage. The gamepad callbacks
 * move the selection between DraggableItem components and grab the next visible object.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Common;

public class RemoveObjects_IO : DraggableTaskPanel, GamepadCursor.IGamepadCursor, GamepadCursor.IGamepadCursorUpdate
{
	[Serializable]
	private struct ObjectResetTransform
	{
		public Vector2 resetPosition;

		public Vector2 resetScale;

		[Header("Optional")]
		public Sprite resetSprite;

		public AudioClip pickupSound;
	}

	[Serializable]
	private struct RemovableObject
	{
		/// <summary>
		/// The image the player drags. Its enabled flag also tells GamepadGrabNextObject whether
		/// the object is still on screen.
		/// </summary>
		public Image image;

		public AudioClip pickUpClip;

		public ObjectResetTransform[] resetTransforms;
	}

	private const int EMPTY_OBJECT_INDEX = -1;

	[SerializeField]
	private Transform resetObjectParent;

	[SerializeField]
	private RemovableObject[] objectsToRemove;

	/// <summary>
	/// Shift from the first object's anchored position to the point the pointer must come within 80
	/// units of to collect that object.
	/// </summary>
	[SerializeField]
	private float xCollectOffset;

	[SerializeField]
	private float yCollectOffset;

	[SerializeField]
	private GameObject poofPrefab;

	[SerializeField]
	private AudioClip poofSound;

	[Header("Optional")]
	[SerializeField]
	private Sprite unhighlightedLastObjectSprite;

	private DraggableItem draggableItem;

	/// <summary>
	/// Index into objectsToRemove of the object last grabbed. OnEnable resets it to 0, and
	/// GamepadGrabNextObject searches forward from it.
	/// </summary>
	private int selectedObjectIndex;

	private int removedObject;

	/// <summary>
	/// Seconds left before Update may collect. FixedUpdate counts it down.
	/// </summary>
	private float grabCooldown;

	/// <summary>
	/// Time.time of the last grab that keeps the highlight. A value of -1 drops the highlight as
	/// soon as game time passes four seconds.
	/// </summary>
	private float lastGrabTime;

	protected override void Awake()
	{
		base.Awake();
		draggableItem = new DraggableItem();
		// On a fresh instance removedObject is 0, so the first object stops taking raycasts and
		// every stage's reset position for it starts at its current spot. Raycasts come back when
		// a grab cooldown ends, or in OnEnable once the stage has moved past 0.
		if (removedObject <= 0)
		{
			objectsToRemove[0].image.raycastTarget = false;
			ObjectResetTransform[] resetTransforms = objectsToRemove[0].resetTransforms;
			for (int i = 0; i < resetTransforms.Length; i++)
			{
				resetTransforms[i].resetPosition = objectsToRemove[0].image.rectTransform.anchoredPosition;
			}
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		Storyline_Controller.DeactivateScreenObjects();
		AbstractGamepadCursor.ActiveCursorID = AbstractGamepadCursor.LastActiveCursorID;
		if (removedObject != 0)
		{
			objectsToRemove[0].image.raycastTarget = true;
		}
		InnerOnEnable();
		int currentCursorID = GetCurrentCursorID();
		// Cursor IDs 1 and 2 skip the selection setup and only bring the shared cursor indicator
		// to the front. The setup needs GetSelectionOverride to return a selectable.
		if (currentCursorID != 1 && currentCursorID != 2)
		{
			RecalculateCursorTransform();
			Selectable selectionOverride = GetSelectionOverride();
			EventSystem.current.SetSelectedGameObject(selectionOverride.gameObject);
			// TryGetComponent writes straight into the draggableItem field, so a selection with no
			// DraggableItem leaves the field null.
			if (selectionOverride.TryGetComponent<DraggableItem>(out draggableItem))
			{
				draggableItem.shadow.color = draggableItem.shadowHighlightColor;
				draggableItem.SetIndicator(GetCursorIndicator());
				draggableItem.GetCursorIndicator().rectTransform.anchoredPosition = new Vector2(12.4f, 4.9f);
				draggableItem.InnerOnEnable();
				if (GetCursorType() == CursorType.Outline)
				{
					GetCursorIndicator().rectTransform.SetAsFirstSibling();
				}
				else if (GetCursorType() == CursorType.Arrow)
				{
					GetCursorIndicator().rectTransform.SetAsLastSibling();
				}
				// With a controller connected, the item's own cursor is turned off.
				if (AbstractGamepadCursor.ConnectedControllerCount > 0)
				{
					draggableItem.DisableCursor();
				}
			}
			selectedObjectIndex = 0;
		}
		else
		{
			GetCursorIndicator().rectTransform.SetAsLastSibling();
		}
	}

	private void OnDisable()
	{
		base.OnDisable();
		InnerOnDisable();
		int currentCursorID = GetCurrentCursorID();
		if (currentCursorID != 1 && currentCursorID != 2)
		{
			SetIndicator(GetCursorIndicator());
		}
	}

	private void Update()
	{
		// CollectObject runs each frame only while a drag is active and the grab cooldown has
		// reached zero.
		if (dragging && grabCooldown <= 0f)
		{
			CollectObject();
		}
	}

	private void FixedUpdate()
	{
		if (grabCooldown > 0f)
		{
			grabCooldown -= Time.fixedDeltaTime;
			// When a cooldown ends, the first object takes raycasts again only while stage 0 is
			// current. The drag item is re-enabled in every case.
			if (grabCooldown <= 0f)
			{
				if (removedObject == 0)
				{
					objectsToRemove[0].image.raycastTarget = true;
				}
				draggableItem.enabled = true;
			}
		}
		// For example, a grab at Time.time 10 keeps the highlight until just after 15. A
		// lastGrabTime of -1 drops it once game time passes 4.
		if (Time.time - lastGrabTime > 5f && draggableItem != null)
		{
			draggableItem.highlightImage.sprite = unhighlightedLastObjectSprite;
			draggableItem.shadow.enabled = false;
		}
	}

	public void GrabObject(int objectIndex)
	{
		selectedObjectIndex = objectIndex;
		objectsToRemove[objectIndex].image.enabled = true;
		objectsToRemove[objectIndex].image.rectTransform.SetAsLastSibling();
		objectsToRemove[objectIndex].image.gameObject.GetComponent<RectTransform>().SetAsFirstSibling();
		AudioClip pickUpClip = objectsToRemove[objectIndex].pickUpClip;
		if (pickUpClip != null)
		{
			SoundPlayer.Instance.PlaySFX(pickUpClip);
		}
		else
		{
			SoundPlayer.Instance.PlayGrabSound();
		}
		if (draggableItem.enabled)
		{
			int currentCursorID = GetCurrentCursorID();
			if (currentCursorID != 1 && currentCursorID != 2)
			{
				draggableItem.GetCursorIndicator().rectTransform.anchoredPosition = new Vector2(12.4f, 4.9f);
			}
		}
		// Grabbing a later object blocks raycasts on the first object and restarts the five-second
		// highlight timer. Grabbing the first object keeps the highlight only when its sprite name
		// contains "dress".
		if (objectIndex != 0)
		{
			objectsToRemove[0].image.raycastTarget = false;
			lastGrabTime = Time.time;
		}
		else if (objectsToRemove[0].image.sprite.name.Contains("dress"))
		{
			lastGrabTime = Time.time;
		}
		else
		{
			lastGrabTime = -1f;
		}
		// At stage 0 collecting can start after one second. At later stages the wait is half a
		// second, and the drag item stays disabled until FixedUpdate re-enables it.
		if (removedObject == 0)
		{
			grabCooldown = 1f;
		}
		else
		{
			grabCooldown = 0.5f;
			draggableItem.enabled = false;
		}
		dragging = true;
	}

	public void ReleaseObject()
	{
		dragging = false;
		ReleaseMouseButton();
	}

	private void CollectObject()
	{
		if (removedObject == EMPTY_OBJECT_INDEX)
		{
			return;
		}
		if (removedObject == 0)
		{
			Vector2 canvasPosition = Utilities.Utilities.CanvasPosition;
			Vector2 anchoredPosition = objectsToRemove[0].image.rectTransform.anchoredPosition;
			// The first object is collected only if the task is not complete and the pointer is
			// within 80 canvas units of the object's anchored position plus the collect offsets.
			// Otherwise the call does nothing and the drag continues.
			if (complete || !(Vector2.Distance(canvasPosition, new Vector2(anchoredPosition.x + xCollectOffset, anchoredPosition.y + yCollectOffset)) <= 80f))
			{
				return;
			}
			// Every stage's reset position for the first object becomes the spot where it was
			// collected.
			ObjectResetTransform[] resetTransforms = objectsToRemove[0].resetTransforms;
			for (int i = 0; i < resetTransforms.Length; i++)
			{
				resetTransforms[i].resetPosition = objectsToRemove[0].image.rectTransform.anchoredPosition;
			}
			objectsToRemove[0].image.enabled = false;
			dragging = false;
			// Collecting the first object marks the panel complete, and the increment below moves
			// removedObject from 0 to 1.
			complete = true;
			// The poof is taken from a pool under the drag item's grandparent. It copies the
			// object's rotation and size, is nudged 7 units down, and is placed at the object's
			// world position.
			GameObject poof = Utilities.Utilities.PoolAndWarpToMouseDrag(poofPrefab, draggableItem.ObjImage.rectTransform.parent.parent, 0f, 40f);
			RectTransform poofImageRect = poof.GetComponent<Poofable>().GetImage().gameObject.GetComponent<RectTransform>();
			poofImageRect.gameObject.GetComponent<RectTransform>().SetAsLastSibling();
			poofImageRect.rotation = objectsToRemove[0].image.rectTransform.rotation;
			poofImageRect.sizeDelta = objectsToRemove[0].image.rectTransform.sizeDelta;
			poofImageRect.anchoredPosition = new Vector2(poofImageRect.anchoredPosition.x, poofImageRect.anchoredPosition.y - 7f);
			poof.GetComponent<RectTransform>().position = objectsToRemove[0].image.rectTransform.position;
			SoundPlayer.Instance.PlaySFX(poofSound);
			removedObject++;
		}
		else if (complete || !(Vector2.Distance(Utilities.Utilities.CanvasPosition, objectsToRemove[removedObject].image.rectTransform.anchoredPosition) <= 15f))
		{
			// If the held object is not the one for this stage, it returns to its reset transform
			// for the stage. For example, at stage 1, holding object 2 applies
			// objectsToRemove[2].resetTransforms[1], reparented beside resetObjectParent and given
			// its rotation.
			if (selectedObjectIndex != removedObject)
			{
				objectsToRemove[selectedObjectIndex].image.rectTransform.anchoredPosition = objectsToRemove[selectedObjectIndex].resetTransforms[removedObject].resetPosition;
				objectsToRemove[selectedObjectIndex].image.gameObject.GetComponent<RectTransform>().SetParent(resetObjectParent.parent, true);
				objectsToRemove[selectedObjectIndex].image.rectTransform.localRotation = resetObjectParent.localRotation;
				objectsToRemove[selectedObjectIndex].image.rectTransform.sizeDelta = objectsToRemove[selectedObjectIndex].resetTransforms[removedObject].resetScale;
				if (objectsToRemove[selectedObjectIndex].resetTransforms[removedObject].resetSprite != null)
				{
					objectsToRemove[selectedObjectIndex].image.sprite = objectsToRemove[selectedObjectIndex].resetTransforms[removedObject].resetSprite;
				}
				draggableItem.highlightImage.sprite = unhighlightedLastObjectSprite;
			}
			draggableItem.enabled = false;
			draggableItem.shadow.outline.enabled = false;
			draggableItem.shadow.enabled = false;
			dragging = false;
			SoundPlayer.Instance.StopSFX();
		}
		else
		{
			// Collecting at stage n also moves object n - 1 to its reset transform at index n + 1,
			// so that object needs at least n + 2 reset entries. For example, at stage 1, object 0
			// uses resetTransforms[2].
			int collectedIndex = removedObject;
			int previousIndex = removedObject - 1;
			dragging = false;
			// Setting -1 (EMPTY_OBJECT_INDEX) ends the sequence. Later collect checks then return
			// at once.
			removedObject = -1;
			ObjectResetTransform[] resetTransforms = objectsToRemove[collectedIndex].resetTransforms;
			for (int i = 0; i < resetTransforms.Length; i++)
			{
				resetTransforms[i].resetPosition = objectsToRemove[collectedIndex].image.rectTransform.anchoredPosition;
			}
			objectsToRemove[collectedIndex].image.enabled = false;
			draggableItem.shadow.outline.enabled = false;
			draggableItem.shadow.enabled = false;
			GameObject poof = Utilities.Utilities.PoolAndWarpToMouseDrag(poofPrefab, draggableItem.ObjImage.rectTransform.parent.parent, 0f, 40f);
			RectTransform poofImageRect = poof.GetComponent<Poofable>().GetImage().gameObject.GetComponent<RectTransform>();
			poofImageRect.gameObject.GetComponent<RectTransform>().SetAsLastSibling();
			poofImageRect.rotation = objectsToRemove[collectedIndex].image.rectTransform.rotation;
			poofImageRect.sizeDelta = objectsToRemove[collectedIndex].image.rectTransform.sizeDelta;
			poofImageRect.anchoredPosition = new Vector2(poofImageRect.anchoredPosition.x, poofImageRect.anchoredPosition.y - 7f);
			poof.GetComponent<RectTransform>().position = objectsToRemove[collectedIndex].image.rectTransform.position;
			SoundPlayer.Instance.PlaySFX(poofSound);
			objectsToRemove[previousIndex].image.gameObject.GetComponent<RectTransform>().SetParent(resetObjectParent.parent, true);
			objectsToRemove[previousIndex].image.rectTransform.localRotation = resetObjectParent.localRotation;
			objectsToRemove[previousIndex].image.rectTransform.anchoredPosition = objectsToRemove[previousIndex].resetTransforms[collectedIndex + 1].resetPosition;
			objectsToRemove[previousIndex].image.rectTransform.sizeDelta = objectsToRemove[previousIndex].resetTransforms[collectedIndex + 1].resetScale;
			if (objectsToRemove[previousIndex].resetTransforms[collectedIndex + 1].resetSprite != null)
			{
				objectsToRemove[previousIndex].image.sprite = objectsToRemove[previousIndex].resetTransforms[collectedIndex + 1].resetSprite;
			}
			// The previous object is placed first and then hidden.
			objectsToRemove[previousIndex].image.enabled = false;
			draggableItem.highlightImage.rectTransform.anchoredPosition = new Vector2(0f, 0f);
			draggableItem.highlightImage.sprite = unhighlightedLastObjectSprite;
			// The last object removed: the task is done.
			CompleteTask();
		}
	}

	public void OnGamepadConnected()
	{
		// A null field, as left by a failed TryGetComponent, is replaced with a new item before
		// the setup calls use it.
		if (draggableItem == null)
		{
			draggableItem = new DraggableItem();
		}
		draggableItem.SetCursor(GetAllCursorTypes(), null);
		draggableItem.shadow.color = draggableItem.shadowHighlightColor;
		draggableItem.SetIndicator(GetCursorIndicator());
		draggableItem.GetCursorIndicator().rectTransform.anchoredPosition = new Vector2(12.4f, 4.9f);
		draggableItem.InnerOnEnable();
		draggableItem.SwitchToCursor(GetCursorType());
		if (GetCursorType() == CursorType.Outline)
		{
			draggableItem.GetCursorIndicator().rectTransform.SetAsFirstSibling();
		}
		else if (GetCursorType() == CursorType.Arrow)
		{
			draggableItem.GetCursorIndicator().rectTransform.SetAsLastSibling();
		}
	}

	public void OnGamepadDisconnected(bool closingPanel)
	{
		Color c = Color.white;
		// The parsed string is white, so c stays white either way.
		ColorUtility.TryParseHtmlString("#FFFFFF", out c);
		draggableItem.shadow.color = c;
		draggableItem.InnerOnDisable();
	}

	public void OnGamepadUpdate()
	{
		string[] horizontalInput = InputManager.HorizontalInput;
		foreach (string axis in horizontalInput)
		{
			// Right acts on the first horizontal axis reading positive. It searches from the
			// highlight rect widened to 1.15 at the panel's corner points, and the loop ends after
			// that one attempt whether or not it succeeds.
			if (!(Input.GetAxisRaw(axis) > 0f))
			{
				continue;
			}
			Selectable rightSelectable = FindSelectable(draggableItem.GetHightlightRectTransform(new Vector3(1.15f, 1f, 1f)), GetCornerPointArray());
			if (!((AbstractGamepadCursor)rightSelectable).GetIsValidSelection())
			{
				break;
			}
			// On a hit, the found item becomes current, the cursor snaps to it, and the next
			// visible object is grabbed.
			if (!rightSelectable.TryGetComponent<DraggableItem>(out draggableItem))
			{
				break;
			}
			draggableItem.shadow.color = draggableItem.shadowHighlightColor;
			draggableItem.SetIndicator(GetCursorIndicator());
			draggableItem.GetCursorIndicator().rectTransform.anchoredPosition = new Vector2(12.4f, 4.9f);
			draggableItem.InnerOnEnable();
			SnapTo(draggableItem.GetHightlightRectTransform().transform.position);
			if (GetCursorType() == CursorType.Outline)
			{
				draggableItem.GetCursorIndicator().rectTransform.SetAsFirstSibling();
			}
			else if (GetCursorType() == CursorType.Arrow)
			{
				draggableItem.GetCursorIndicator().rectTransform.SetAsLastSibling();
			}
			GamepadGrabNextObject();
			break;
		}
		horizontalInput = InputManager.HorizontalInput;
		foreach (string axis2 in horizontalInput)
		{
			if (!(Input.GetAxisRaw(axis2) < 0f))
			{
				continue;
			}
			// Left searches from the top-left corner only.
			Selectable leftSelectable = FindSelectable(draggableItem.GetHightlightRectTransform(new Vector3(1.15f, 1f, 1f)), new AbstractGamepadCursor.CornerPoint[1] { AbstractGamepadCursor.CornerPoint.TopLeft });
			if (!((AbstractGamepadCursor)leftSelectable).GetIsValidSelection())
			{
				break;
			}
			if (!leftSelectable.TryGetComponent<DraggableItem>(out draggableItem))
			{
				break;
			}
			draggableItem.shadow.color = draggableItem.shadowHighlightColor;
			draggableItem.SetIndicator(GetCursorIndicator());
			draggableItem.GetCursorIndicator().rectTransform.anchoredPosition = new Vector2(12.4f, 4.9f);
			draggableItem.InnerOnEnable();
			SnapTo(draggableItem.GetHightlightRectTransform().transform.position);
			if (GetCursorType() == CursorType.Outline)
			{
				draggableItem.GetCursorIndicator().rectTransform.SetAsFirstSibling();
			}
			else if (GetCursorType() == CursorType.Arrow)
			{
				draggableItem.GetCursorIndicator().rectTransform.SetAsLastSibling();
			}
			GamepadGrabNextObject();
			break;
		}
		horizontalInput = InputManager.ConfirmInput;
		foreach (string axis3 in horizontalInput)
		{
			// dragging ends up following the last confirm axis in the list. For example, with two
			// axes where only the first is held, it ends false. Drag and release calls on the item
			// happen only for cursor ID -1.
			bool confirmHeld = Input.GetAxis(axis3) > 0f;
			if (GetCurrentCursorID() == -1)
			{
				if (confirmHeld)
				{
					draggableItem.DragItem();
				}
				else
				{
					draggableItem.ReleaseItem();
				}
			}
			dragging = confirmHeld;
		}
	}

	/// <summary>
	/// Grabs the first enabled object after selectedObjectIndex and returns its index, or returns 0
	/// when there is none. For example, with object 0 selected, object 1 hidden and object 2 shown,
	/// it grabs and returns 2. The search starts at 1 or above, so a return of 0 always means
	/// nothing was grabbed.
	/// </summary>
	private int GamepadGrabNextObject()
	{
		int nextIndex = selectedObjectIndex + 1;
		while (nextIndex < objectsToRemove.Length && !objectsToRemove[nextIndex].image.enabled)
		{
			nextIndex++;
		}
		if (nextIndex >= objectsToRemove.Length || !objectsToRemove[nextIndex].image.enabled)
		{
			return 0;
		}
		GrabObject(nextIndex);
		return nextIndex;
	}
}
