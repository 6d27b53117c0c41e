/*
 * Makes the map a draggable item handled by DraggableTaskPanel. Update drags it while its trigger
 * is enabled, and gamepad updates drag it as well. A press on the map fills the bar to 1 and
 * shrinks the map to nothing, and disabling the trigger at that point stops Update from dragging
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using Prefabs.UI.Task_Panels.Common;
using Handlers.GameHandlers.TaskHandlers;
using Handlers.GameHandlers;

public class GetMap : DraggableTaskPanel, GamepadCursor.IGamepadCursor, GamepadCursor.IGamepadCursorUpdate
{
	[SerializeField] private GameObject poofPrefab;
	[SerializeField] private RectTransform mapArea;
	[SerializeField] private GameObject map;
	[SerializeField] private SfxGroup sfx;

	private DraggableItem mapItem;
	private Vector3 mapLocal;

	protected override void Awake()
	{
		base.Awake();
		mapItem = new DraggableItem((RectTransform)map.transform, this);
		// The drag starts from mapArea's local position, not from the map's own position.
		mapItem.startLocal = mapArea.localPosition;
		mapItem.isAntiClockwise = true;

		mapLocal = map.transform.localPosition;
	}

	protected override void OnEnable()
	{
		base.OnEnable();

		EventTrigger trigger = map.GetComponent<EventTrigger>();

		trigger.triggers.Clear();

		EventTrigger.Entry pointerDown = new EventTrigger.Entry();
		pointerDown.eventID = EventTriggerType.PointerDown;
		pointerDown.callback.AddListener((eventData) =>
		{
			PoofMap();
			map.GetComponent<EventTrigger>().enabled = false;
		});
		trigger.triggers.Add(pointerDown);

		SetDraggableItem(mapItem, true);
	}

	private void OnDisable()
	{
	}

	private void Update()
	{
		// Dragging stops once a press has disabled the map's trigger.
		if (map.GetComponent<EventTrigger>().enabled)
			HandleDrag(ref mapItem);
	}

	private void PoofMap()
	{
		// The bar is filled to 1 and the map shrunk to zero scale, which hides it.
		StartCoroutine(fillbar.CustomFillAmount(1));

		map.transform.localScale = Vector2.zero;
	}

	public void ChangeMapState(bool state)
	{
		mapItem.isDraggable = state;
	}

	public void OnGamepadConnected()
	{
		SetDraggableItem(mapItem, true);
	}

	public void OnGamepadDisconnected(bool closingPanel)
	{
		// The panel is hidden only when the disconnect comes from closing it.
		if (closingPanel)
			gameObject.SetActive(false);
	}

	public void OnGamepadUpdate()
	{
		HandleDrag(ref mapItem);
	}

}
