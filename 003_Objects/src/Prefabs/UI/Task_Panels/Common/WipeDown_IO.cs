/*
 * Runs a wipe-clean task: while the tool is dragged, each frame checks whether the pointer reaches
 * debris images and hides those it does. The task completes when every debris image is hidden.
 * PickUpWipeTool shows the tool and sets dragging. Update then calls WipeDebris each frame, and
 * ReleaseMouseButton resets and hides the tool. WipeDebris hides the image it is given along with
 * each debris image in range, then calls CheckWinCondition. The gamepad callbacks move the
 * selection between DraggableItem components, pick the tool up when the selected item is disabled,
 * and drive drag and release from the return input.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Common;

public class WipeDown_IO : DraggableTaskPanel, GamepadCursor.IGamepadCursor
{
	[SerializeField]
	private Image[] debris;

	[SerializeField]
	private Image wipeTool;

	[SerializeField]
	private AudioClip[] wipeSounds;

	/// <summary>
	/// The DraggableItem currently selected. OnEnable and the gamepad moves replace it through
	/// TryGetComponent, which leaves it null when the selection has no DraggableItem.
	/// </summary>
	private DraggableItem wipeToolDrag;

	private Vector2 wipeToolStartPos;

	protected override void Awake()
	{
		base.Awake();
		wipeToolDrag = new DraggableItem();
		wipeToolStartPos = new Vector2(60f, -60f);
		// The first six debris images get their native size, so the array must hold at least six
		// entries or Awake throws IndexOutOfRangeException. Entries beyond six keep their size.
		int debrisIndex = 0;
		debris[debrisIndex++].SetNativeSize();
		debris[debrisIndex++].SetNativeSize();
		debris[debrisIndex++].SetNativeSize();
		debris[debrisIndex++].SetNativeSize();
		debris[debrisIndex++].SetNativeSize();
		debris[debrisIndex++].SetNativeSize();
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// For cursor ID -1 the screen objects are activated and no tutorial event is sent. For any
		// other ID they are deactivated and WIPE_GAME_START fires.
		if (GetCurrentCursorID() != -1)
		{
			Storyline_Controller.DeactivateScreenObjects();
		}
		if (GetCurrentCursorID() != -1)
		{
			TutorialEventManager.InvokeTutorialEvent(EPanelTutorialEvent.WIPE_GAME_START);
		}
		else
		{
			Storyline_Controller.ActivateScreenObjects();
		}
		// While the tool is showing, debris images move to the front in array order, so the last
		// entry draws on top.
		if (wipeTool.enabled)
		{
			Image[] debrisImages = debris;
			for (int i = 0; i < debrisImages.Length; i++)
			{
				debrisImages[i].rectTransform.SetAsLastSibling();
			}
		}
		InnerOnEnable();
		int currentCursorID = GetCurrentCursorID();
		// Cursor IDs 1 and 2 skip the item setup and only bring the shared cursor indicator to the
		// front.
		if (currentCursorID != 1 && currentCursorID != 2)
		{
			RecalculateCursorTransform();
			Selectable selectionOverride = GetSelectionOverride();
			if (selectionOverride.TryGetComponent<DraggableItem>(out wipeToolDrag))
			{
				wipeToolDrag.shadow.color = wipeToolDrag.shadowHighlightColor;
				wipeToolDrag.SetIndicator(GetCursorIndicator());
				wipeToolDrag.GetCursorIndicator().rectTransform.anchoredPosition = new Vector2(12.4f, 7.5f);
				// Here the indicator sits a little higher and is turned 180 degrees about Y.
				// OnGamepadConnected uses the lower position and leaves the rotation alone.
				wipeToolDrag.GetCursorIndicator().rectTransform.localEulerAngles = new Vector3(0f, 180f, 0f);
				wipeToolDrag.InnerOnEnable();
				if (GetCursorType() == CursorType.Outline)
				{
					GetCursorIndicator().rectTransform.SetAsFirstSibling();
				}
				else if (GetCursorType() == CursorType.Arrow)
				{
					GetCursorIndicator().rectTransform.SetAsLastSibling();
				}
				if (AbstractGamepadCursor.ConnectedControllerCount > 0)
				{
					wipeToolDrag.DisableCursor();
				}
				// A disabled item is picked up at once, which shows the tool and starts dragging.
				if (!wipeToolDrag.enabled)
				{
					PickUpWipeTool(wipeToolDrag.ObjImage.gameObject);
				}
			}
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
		if (dragging)
		{
			// Update passes the tool's own image as the stain. WipeDebris therefore measures the
			// pointer against the tool's position and hides the tool when that check passes.
			WipeDebris(wipeTool);
		}
	}

	public void PickUpWipeTool(GameObject item)
	{
		wipeTool.enabled = true;
		wipeTool.rectTransform.SetAsLastSibling();
		dragging = true;
	}

	/// <summary>
	/// Declared without override, this hides the base ReleaseMouseButton, so calls made through a
	/// DraggableTaskPanel reference run the base version and skip this reset. It calls the base
	/// version itself after clearing dragging.
	/// </summary>
	public void ReleaseMouseButton()
	{
		if (!complete)
		{
			wipeToolDrag.enabled = false;
			wipeToolDrag.shadow.outline.enabled = false;
			wipeToolDrag.shadow.enabled = false;
		}
		dragging = false;
		base.ReleaseMouseButton();
		// The tool goes back to its parent's origin, unrotated and hidden, ready for the next
		// pickup.
		wipeTool.rectTransform.anchoredPosition = new Vector2(0f, 0f);
		wipeTool.rectTransform.localEulerAngles = new Vector3(0f, 0f, 0f);
		wipeTool.enabled = false;
	}

	public void WipeDebris(Image stain)
	{
		Vector2 toolPosition = Utilities.Utilities.CanvasPosition;
		// The pointer is shifted right by half the tool's width and down by half its height. For
		// example, a 100 by 60 tool moves it by (50, -30).
		toolPosition += new Vector2(wipeTool.rectTransform.sizeDelta.x / 2f, (0f - wipeTool.rectTransform.sizeDelta.y) / 2f);
		Vector2 stainPosition = stain.rectTransform.anchoredPosition;
		float canvasScale = transform.parent.parent.localScale.x;
		RectTransform stainSizeRect = stain.gameObject.GetComponent<RectTransform>();
		float stainSizeX = stainSizeRect.sizeDelta.x;
		RectTransform stainScaleRect = stain.gameObject.GetComponent<RectTransform>();
		// Width and height here are the size divided by the local scale.
		float stainWidth = stainSizeX / stainScaleRect.localScale.x;
		RectTransform stainSizeRectY = stain.gameObject.GetComponent<RectTransform>();
		float stainSizeY = stainSizeRectY.sizeDelta.y;
		RectTransform stainScaleRectY = stain.gameObject.GetComponent<RectTransform>();
		float stainHeight = stainSizeY / stainScaleRectY.localScale.y;
		// The reach is (35 + width + height) times the x scale of the panel's grandparent. For
		// example, a 40 by 30 image at scale 1 under a grandparent scale of 0.5 is reached within
		// (35 + 40 + 30) * 0.5 = 52.5 units.
		if (!(Vector2.Distance(toolPosition, stainPosition) <= (35f + stainWidth + stainHeight) * canvasScale))
		{
			return;
		}
		SoundPlayer.Instance.PlaySFX(wipeSounds[Random.Range(0, wipeSounds.Length)]);
		// complete starts true for this pass and is cleared by any debris image left out of reach,
		// so it stays true only if the pass catches all of them.
		complete = true;
		Image[] debrisImages = debris;
		foreach (Image debrisImage in debrisImages)
		{
			if (debrisImage != stain)
			{
				Vector2 canvasPosition = Utilities.Utilities.CanvasPosition;
				// Subtracting the opposite of the half-size shift gives the same centre shift as above.
				canvasPosition -= new Vector2((0f - wipeTool.rectTransform.sizeDelta.x) / 2f, wipeTool.rectTransform.sizeDelta.y / 2f);
				Vector2 debrisPosition = debrisImage.rectTransform.anchoredPosition;
				float debrisCanvasScale = transform.parent.parent.localScale.x;
				RectTransform debrisSizeRect = debrisImage.gameObject.GetComponent<RectTransform>();
				float debrisSizeX = debrisSizeRect.sizeDelta.x;
				RectTransform debrisScaleRect = debrisImage.gameObject.GetComponent<RectTransform>();
				float debrisWidth = debrisSizeX / debrisScaleRect.localScale.x;
				RectTransform debrisSizeRectY = debrisImage.gameObject.GetComponent<RectTransform>();
				float debrisSizeY = debrisSizeRectY.sizeDelta.y;
				RectTransform debrisScaleRectY = debrisImage.gameObject.GetComponent<RectTransform>();
				float debrisHeight = debrisSizeY / debrisScaleRectY.localScale.y;
				if (Vector2.Distance(canvasPosition, debrisPosition) <= (35f + debrisWidth + debrisHeight) * debrisCanvasScale)
				{
					debrisImage.enabled = false;
					// Caught debris is hidden and reparented beside the given image, keeping its
					// world position.
					debrisImage.rectTransform.SetParent(stain.rectTransform.parent, true);
					debrisImage.rectTransform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
				}
				else
				{
					complete = false;
				}
			}
		}
		// Once the given image is reached, the drag item and its shadow turn off and the given
		// image is hidden, even if some debris is still out of reach.
		wipeToolDrag.enabled = false;
		wipeToolDrag.shadow.outline.enabled = false;
		wipeToolDrag.shadow.enabled = false;
		stain.enabled = false;
		CheckWinCondition();
	}

	private void ResetDebris()
	{
		Image[] debrisImages = debris;
		foreach (Image debrisImage in debrisImages)
		{
			debrisImage.enabled = true;
		}
		complete = false;
	}

	private void CheckWinCondition()
	{
		Image[] debrisImages = debris;
		foreach (Image debrisImage in debrisImages)
		{
			// Any debris image still showing ends the check. Only when all are hidden does the
			// task complete.
			if (debrisImage.enabled)
			{
				return;
			}
		}
		complete = true;
		CompleteTask();
	}

	public void OnGamepadConnected()
	{
		Image objImage = wipeToolDrag.ObjImage;
		wipeToolDrag.SetCursor(GetAllCursorTypes(), null);
		wipeToolDrag.shadow.color = wipeToolDrag.shadowHighlightColor;
		wipeToolDrag.SetIndicator(GetCursorIndicator());
		wipeToolDrag.GetCursorIndicator().rectTransform.anchoredPosition = new Vector2(12.4f, 4.9f);
		wipeToolDrag.InnerOnEnable();
		wipeToolDrag.SwitchToCursor(GetCursorType());
		if (GetCursorType() == CursorType.Outline)
		{
			objImage.GetComponent<DraggableItem>().GetCursorIndicator().rectTransform.SetAsFirstSibling();
		}
		else if (GetCursorType() == CursorType.Arrow)
		{
			objImage.GetComponent<DraggableItem>().GetCursorIndicator().rectTransform.SetAsLastSibling();
		}
	}

	public void OnGamepadDisconnected(bool closingPanel)
	{
		Color c = default(Color);
		ColorUtility.TryParseHtmlString("#EFFF8080", out c);
		wipeToolDrag.shadow.color = c;
		wipeToolDrag.InnerOnDisable();
		// For cursor ID -1 the indicator keeps the lower position but takes the 180-degree turn
		// used in OnEnable. Afterwards, either the tool's own object (when the item is connected
		// to a controller) or the tool's parent object is shown or hidden to match whether the
		// drag item is enabled.
		if (GetCurrentCursorID() == -1)
		{
			wipeToolDrag.GetCursorIndicator().rectTransform.anchoredPosition = new Vector2(12.4f, 4.9f);
			wipeToolDrag.GetCursorIndicator().rectTransform.localEulerAngles = new Vector3(0f, 180f, 0f);
			if (GetCursorType() == CursorType.Outline)
			{
				GetCursorIndicator().rectTransform.SetAsFirstSibling();
			}
			else if (GetCursorType() == CursorType.Arrow)
			{
				GetCursorIndicator().rectTransform.SetAsLastSibling();
			}
		}
		(wipeToolDrag.ConnectedToController ? wipeTool.gameObject : wipeTool.rectTransform.parent.gameObject).SetActive(wipeToolDrag.enabled);
	}

	public void OnGamepadUpdate()
	{
		string[] horizontalInput = InputManager.HorizontalInput;
		foreach (string axis in horizontalInput)
		{
			// Each of right, left, up and down acts on the first axis reading in its direction and
			// then leaves its loop. Each searches from the highlight rect shrunk to 0.85. On a
			// valid DraggableItem it selects that item, snaps to it, and picks up the tool if the
			// item is disabled.
			if (!(Input.GetAxisRaw(axis) > 0f))
			{
				continue;
			}
			Selectable rightSelectable = FindSelectable(wipeToolDrag.GetHightlightRectTransform(new Vector3(0.85f, 0.85f, 1f)), GetCornerPointArray());
			if (!((AbstractGamepadCursor)rightSelectable).GetIsValidSelection())
			{
				break;
			}
			if (!rightSelectable.TryGetComponent<DraggableItem>(out wipeToolDrag))
			{
				break;
			}
			wipeToolDrag.shadow.color = wipeToolDrag.shadowHighlightColor;
			wipeToolDrag.SetIndicator(GetCursorIndicator());
			wipeToolDrag.GetCursorIndicator().rectTransform.anchoredPosition = new Vector2(12.4f, 4.9f);
			wipeToolDrag.InnerOnEnable();
			SnapTo(wipeToolDrag.GetHightlightRectTransform().transform.position);
			if (GetCursorType() == CursorType.Outline)
			{
				wipeToolDrag.GetCursorIndicator().rectTransform.SetAsFirstSibling();
			}
			else if (GetCursorType() == CursorType.Arrow)
			{
				wipeToolDrag.GetCursorIndicator().rectTransform.SetAsLastSibling();
			}
			if (!wipeToolDrag.enabled)
			{
				PickUpWipeTool(wipeToolDrag.ObjImage.gameObject);
			}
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
			Selectable leftSelectable = FindSelectable(wipeToolDrag.GetHightlightRectTransform(new Vector3(0.85f, 0.85f, 1f)), new AbstractGamepadCursor.CornerPoint[1] { AbstractGamepadCursor.CornerPoint.TopLeft });
			if (!((AbstractGamepadCursor)leftSelectable).GetIsValidSelection())
			{
				break;
			}
			if (!leftSelectable.TryGetComponent<DraggableItem>(out wipeToolDrag))
			{
				break;
			}
			wipeToolDrag.shadow.color = wipeToolDrag.shadowHighlightColor;
			wipeToolDrag.SetIndicator(GetCursorIndicator());
			wipeToolDrag.GetCursorIndicator().rectTransform.anchoredPosition = new Vector2(12.4f, 4.9f);
			wipeToolDrag.InnerOnEnable();
			SnapTo(wipeToolDrag.GetHightlightRectTransform().transform.position);
			if (GetCursorType() == CursorType.Outline)
			{
				wipeToolDrag.GetCursorIndicator().rectTransform.SetAsFirstSibling();
			}
			else if (GetCursorType() == CursorType.Arrow)
			{
				wipeToolDrag.GetCursorIndicator().rectTransform.SetAsLastSibling();
			}
			if (!wipeToolDrag.enabled)
			{
				PickUpWipeTool(wipeToolDrag.ObjImage.gameObject);
			}
			break;
		}
		horizontalInput = InputManager.VerticalInput;
		foreach (string axis3 in horizontalInput)
		{
			if (!(Input.GetAxisRaw(axis3) > 0f))
			{
				continue;
			}
			// Every path through the inner loop breaks after its first corner, so up queries only
			// TopRight and down queries only BottomRight.
			foreach (AbstractGamepadCursor.CornerPoint cornerPoint in new List<AbstractGamepadCursor.CornerPoint>
			{
				AbstractGamepadCursor.CornerPoint.TopRight,
				AbstractGamepadCursor.CornerPoint.TopLeft
			})
			{
				Selectable upSelectable = FindSelectable(wipeToolDrag.GetHightlightRectTransform(new Vector3(0.85f, 0.85f, 1f)), new AbstractGamepadCursor.CornerPoint[1] { cornerPoint });
				if (!((AbstractGamepadCursor)upSelectable).GetIsValidSelection())
				{
					break;
				}
				if (!upSelectable.TryGetComponent<DraggableItem>(out wipeToolDrag))
				{
					break;
				}
				wipeToolDrag.shadow.color = wipeToolDrag.shadowHighlightColor;
				wipeToolDrag.SetIndicator(GetCursorIndicator());
				wipeToolDrag.GetCursorIndicator().rectTransform.anchoredPosition = new Vector2(12.4f, 4.9f);
				wipeToolDrag.InnerOnEnable();
				SnapTo(wipeToolDrag.GetHightlightRectTransform().transform.position);
				if (GetCursorType() == CursorType.Outline)
				{
					wipeToolDrag.GetCursorIndicator().rectTransform.SetAsFirstSibling();
				}
				else if (GetCursorType() == CursorType.Arrow)
				{
					wipeToolDrag.GetCursorIndicator().rectTransform.SetAsLastSibling();
				}
				if (!wipeToolDrag.enabled)
				{
					PickUpWipeTool(wipeToolDrag.ObjImage.gameObject);
				}
				break;
			}
			break;
		}
		horizontalInput = InputManager.VerticalInput;
		foreach (string axis4 in horizontalInput)
		{
			if (!(Input.GetAxisRaw(axis4) < 0f))
			{
				continue;
			}
			foreach (AbstractGamepadCursor.CornerPoint cornerPoint in new List<AbstractGamepadCursor.CornerPoint>
			{
				AbstractGamepadCursor.CornerPoint.BottomRight,
				AbstractGamepadCursor.CornerPoint.BottomLeft
			})
			{
				Selectable downSelectable = FindSelectable(wipeToolDrag.GetHightlightRectTransform(new Vector3(0.85f, 0.85f, 1f)), new AbstractGamepadCursor.CornerPoint[1] { cornerPoint });
				if (!((AbstractGamepadCursor)downSelectable).GetIsValidSelection())
				{
					break;
				}
				if (!downSelectable.TryGetComponent<DraggableItem>(out wipeToolDrag))
				{
					break;
				}
				wipeToolDrag.shadow.color = wipeToolDrag.shadowHighlightColor;
				wipeToolDrag.SetIndicator(GetCursorIndicator());
				wipeToolDrag.GetCursorIndicator().rectTransform.anchoredPosition = new Vector2(12.4f, 4.9f);
				wipeToolDrag.InnerOnEnable();
				SnapTo(wipeToolDrag.GetHightlightRectTransform().transform.position);
				if (GetCursorType() == CursorType.Outline)
				{
					wipeToolDrag.GetCursorIndicator().rectTransform.SetAsFirstSibling();
				}
				else if (GetCursorType() == CursorType.Arrow)
				{
					wipeToolDrag.GetCursorIndicator().rectTransform.SetAsLastSibling();
				}
				if (!wipeToolDrag.enabled)
				{
					PickUpWipeTool(wipeToolDrag.ObjImage.gameObject);
				}
				break;
			}
			break;
		}
		// The return-driven drag and release, and the extra wipe check, run only on the frame the
		// return button goes down.
		if (!InputManager.ReturnButtonDown)
		{
			return;
		}
		string[] returnInput = InputManager.ReturnInput;
		foreach (string axis5 in returnInput)
		{
			// The return axes turn into drag or release calls only for cursor ID -1, and a drag
			// also needs the item to have an image.
			bool isDragging = Input.GetAxis(axis5) > 0f;
			if (GetCurrentCursorID() == -1)
			{
				if (isDragging)
				{
					if (wipeToolDrag.ObjImage != null)
					{
						wipeToolDrag.DragItem();
					}
				}
				else
				{
					wipeToolDrag.ReleaseItem();
				}
			}
		}
		// After the loop, the item's isDragging flag is set from left mouse button 0, replacing
		// whatever value it had.
		wipeToolDrag.isDragging = Input.GetMouseButton(0);
		// One more wipe check then runs while a drag is active, on top of the one in Update.
		if (dragging)
		{
			WipeDebris(wipeTool);
		}
	}
}
