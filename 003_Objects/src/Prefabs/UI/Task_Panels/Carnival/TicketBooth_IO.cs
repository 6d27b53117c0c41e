/*
 * Runs a drag-the-ticket panel. Awake builds an invisible draggable copy of the ticket image next
 * to the panel. The pick-up, release and deposit handlers then swap which of the two images is
 * shown and receives raycasts. PickUpTicket shows the copy and sets dragging. ReleaseTicket hands
 * input back to the static ticket. DepositTicket marks the panel complete, shows the ripped sprite
 * and starts the deposit animation. The complete flag gates pick-up, deposit and the release
 * handler's image swap, so after a deposit further input leaves the images alone. The gamepad
 * callbacks pass enable, update and disable on to the copy's DraggableItem.
 */
using System;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Carnival;

public partial class TicketBooth_IO : DraggableTaskPanel, GamepadCursor.IGamepadCursor, GamepadCursor.IGamepadCursorUpdate
{
	[Header("References")]
	[SerializeField]
	private Image ticketObj;

	[SerializeField]
	private Image boothMask;

	[Header("Values")]
	[SerializeField]
	private Sprite ticketFull;

	[SerializeField]
	private Sprite ticketRipped;

	[SerializeField]
	private AudioClip ticketRipSfx;

	private DraggableItem ticket;

	private Vector2 ticketStartPosition;

	private Coroutine depositCoroutine;

	private const float TICKET_DELAY_TIME = 0.5f;

	private const float TICKET_DOWN_SPEED = 4f;

	private const float TICKET_UP_SPEED = 2f;

	protected override void Awake()
	{
		// The null check keeps the copy from being built twice. Every other method uses ticket
		// without a check, so Awake must run before any of them.
		if (ticket == null)
		{
			GameObject ticketObject = new GameObject("Draggable Ticket", new Type[4]
			{
				typeof(RectTransform),
				typeof(Image),
				typeof(DraggableItem),
				typeof(BoxCollider2D)
			});
			RectTransform panelRect = GetComponent<RectTransform>();
			// The copy is parented to the panel's parent, not to the panel. It then takes the
			// panel's anchored position and size, so it starts directly over the panel.
			ticketObject.GetComponent<RectTransform>().SetParent(panelRect.parent, true);
			ticketObject.GetComponent<RectTransform>().localRotation = Quaternion.identity;
			ticketObject.GetComponent<RectTransform>().localScale = Vector3.one;
			ticketObject.GetComponent<RectTransform>().localPosition = Vector3.zero;
			ticketObject.GetComponent<RectTransform>().anchoredPosition = panelRect.anchoredPosition;
			ticketObject.GetComponent<RectTransform>().sizeDelta = panelRect.sizeDelta;
			ticketObject.layer = 2;
			BoxCollider2D ticketCollider = ticketObject.GetComponent<BoxCollider2D>();
			ticketCollider.isTrigger = true;
			// The collider's offset and size are fixed values. They are not derived from the panel
			// size copied above.
			ticketCollider.offset = new Vector2(0.6528263f, -0.132466f);
			ticketCollider.sharedMaterial = null;
			ticketCollider.size = new Vector2(306.377f, 330.6015f);
			Image ticketImage = ticketObject.GetComponent<Image>();
			ticketImage.sprite = ticketObj.sprite;
			// The copy starts hidden and carries the static ticket's sprite. PickUpTicket is what
			// shows it.
			ticketImage.enabled = false;
			ticket = ticketObject.GetComponent<DraggableItem>();
			ticket.SetDraggableParent(panelRect);
			ticketObj.raycastTarget = false;
			ticketStartPosition = panelRect.anchoredPosition;
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		boothMask.gameObject.SetActive(true);
		DraggableItem ticketItem = ticket.GetComponent<DraggableItem>();
		ticketItem.highlightColor = Color.white;
		ticketItem.ResetCursor(false);
		ticketItem.RecalculateCursorTransform();
		InnerOnEnable();
		Selectable selectionOverride = GetSelectionOverride();
		if (selectionOverride != null)
		{
			selectionOverride.GetComponent<DraggableItem>().Select();
		}
		if (GetCursorType() == CursorType.Arrow && selectionOverride != null)
		{
			GetCursor().ActivateExternalCursorIndicator(selectionOverride.GetComponent<DraggableItem>().transform);
		}
	}

	private void OnDisable()
	{
		base.OnDisable();
		InnerOnDisable();
	}

	private void Update()
	{
		PanelUpdate();
	}

	public void PickUpTicket()
	{
		if (!complete)
		{
			if (depositCoroutine != null)
			{
				// StopCoroutine has to be called on the MonoBehaviour that started the coroutine,
				// which is why the shared instance is used here as in DepositTicket. Picking the
				// ticket up again cancels an unfinished deposit animation.
				SharedMonoBehaviour.Instance.StopCoroutine(depositCoroutine);
			}
			ticketObj.sprite = ticketFull;
			ticketObj.raycastTarget = false;
			ticket.ObjImage.raycastTarget = true;
			ticket.ObjImage.enabled = true;
			// As the last sibling, the copy draws above the other children of that parent while it
			// is dragged.
			ticket.gameObject.GetComponent<RectTransform>().SetAsLastSibling();
			SoundPlayer.Instance.PlayGrabSound();
			dragging = true;
		}
	}

	public void ReleaseTicket()
	{
		ReleaseMouseButton();
		if (!complete)
		{
			ticket.ObjImage.raycastTarget = false;
			ticket.ObjImage.enabled = false;
			ticketObj.raycastTarget = true;
		}
		dragging = false;
	}

	public void DepositTicket()
	{
		if (!complete)
		{
			// The animation runs on the shared MonoBehaviour, not on this panel. Its handle is
			// kept so PickUpTicket can stop it.
			depositCoroutine = SharedMonoBehaviour.Instance.StartCoroutine(PlayDepositAnimation());
			// Once complete is set, later pick-ups and deposits do nothing. ReleaseTicket also
			// stops giving raycasts back to the static ticket.
			complete = true;
			ticket.ObjImage.raycastTarget = false;
			ticket.ObjImage.enabled = false;
			ticketObj.sprite = ticketRipped;
			Storyline_Controller.Instance.PlaySfx(ticketRipSfx, -1f, new Vector2(4f, 1f));
		}
	}

	public void OnGamepadConnected()
	{
		Image objImage = ticket.ObjImage;
		ticket.SetCursor(GetCurrentCursorID(), null);
		objImage.GetComponent<DraggableItem>().highlightColor = Color.white;
		ticket.InnerOnEnable();
		ticket.SwitchToCursor(GetCursor());
	}

	public void OnGamepadUpdate()
	{
		ticket.InnerUpdate();
	}

	public void OnGamepadDisconnected(bool closingPanel)
	{
		DraggableItem ticketItem = ticket.ObjImage.GetComponent<DraggableItem>();
		// While no gamepad is connected, the copy uses this tint instead of the white set on
		// connect and in OnEnable.
		ticketItem.highlightColor = new Color(239f / 255f, 1f, 0.5f, 1f);
		ticket.InnerOnDisable();
	}
}
