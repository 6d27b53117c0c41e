using UnityEngine;
using UnityEngine.UI;
using Prefabs.UI.Task_Panels.Common;

/// <summary>
/// Implements both gamepad cursor interfaces, so it must supply the connect, disconnect and
/// per-update hooks below.
/// </summary>
public class PourWater : DraggableTaskPanel, GamepadCursor.IGamepadCursor, GamepadCursor.IGamepadCursorUpdate
{
	[SerializeField]
	private Image potImage;

	[SerializeField]
	private GameObject pot;

	[SerializeField]
	private RectTransform potTrigger;

	[SerializeField]
	private RectTransform pourTrigger;

	[SerializeField]
	private SfxGroup sfx;

	[SerializeField]
	private float restPotRotation;

	[SerializeField]
	private float pouringPotRotation;

	private DraggableItem potItem;

	private bool isPouring;

	private float lastPourStateChange;

	private float potRotation;

	private Vector3 potPos;

	/// <summary>Seconds of pouring that water the plant.</summary>
	private const float POUR_DURATION = 2f;

	/// <summary>Degrees a second the pot turns toward its rest or pouring angle.</summary>
	private const float ROTATION_SPEED = 180f;

	protected override void Awake()
	{
		base.Awake();
		potItem = new DraggableItem(potImage);
		setupDraggableItem(potItem, (RectTransform)pot.transform, (RectTransform)transform);
		addDragToClickPosition(potImage.rectTransform, potItem);
		potPos = pot.transform.localPosition;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		pot.transform.localPosition = potPos;
		potRotation = restPotRotation;
		pot.transform.localRotation = Quaternion.Euler(0f, 0f, potRotation);
		isPouring = false;
		lastPourStateChange = Time.time;
		potItem.allowMouseMovement = true;

		if (gamepadCursor != null && InputDeviceManager.DeviceType == InputDevice.Gamepad)
			OnGamepadConnected();

		// Unsubscribing first keeps repeated enables from adding the handler twice.
		InputDeviceManager.OnInputDeviceChanged -= OnInputDeviceChanged;
		InputDeviceManager.OnInputDeviceChanged += OnInputDeviceChanged;
	}

	private void OnDisable()
	{
		SetPouring(false);
		if (gamepadCursor != null)
			OnGamepadDisconnected(true);
		InputDeviceManager.OnInputDeviceChanged -= OnInputDeviceChanged;
	}

	private void Update()
	{
		// The held pot pours while its spout is over the plant.
		SetPouring(potItem.dragging && PointContainedByRect(pourTrigger, potTrigger.position));

		potRotation = Mathf.MoveTowardsAngle(potRotation, isPouring ? pouringPotRotation : restPotRotation, ROTATION_SPEED * Time.deltaTime);
		pot.transform.localRotation = Quaternion.Euler(0f, 0f, potRotation);

		if (isPouring && Time.time - lastPourStateChange >= POUR_DURATION)
			FinishPouring();
	}

	/// <summary>The plant is watered: the pot goes back and the task completes.</summary>
	private void FinishPouring()
	{
		potItem.StopDragging(false);
		SetPouring(false);
		pot.transform.localPosition = potPos;
		CompleteTask();
	}

	private void SetPouring(bool shouldPour)
	{
		if (isPouring == shouldPour)
			return;
		isPouring = shouldPour;
		lastPourStateChange = Time.time;
		if (shouldPour)
			sfx.Play("Pour");
		else
			sfx.Stop("Pour");
	}

	/// <summary>Whether the world point lies within the rect.</summary>
	private bool PointContainedByRect(RectTransform rect, Vector3 point)
	{
		return rect.rect.Contains(rect.InverseTransformPoint(point));
	}

	/// <summary>
	/// Public so it can be called from outside the panel.
	/// </summary>
	public void ChangPotGrabbedState(bool grabbed)
	{
		if (grabbed)
		{
			sfx.Play("Grab");
			return;
		}

		// Let go, the pot stops pouring and goes back to its place.
		potItem.StopDragging(false);
		SetPouring(false);
		pot.transform.localPosition = potPos;
	}

	public void OnGamepadConnected()
	{
		potItem.allowGamepadMovement = true;
		gamepadCursor.OnBeginGamepadInteraction(((RectTransform)pot.transform).anchoredPosition, this);
	}

	/// <summary>
	/// The flag tells the hook whether the disconnect happens while the panel is closing.
	/// </summary>
	public void OnGamepadDisconnected(bool closingPanel)
	{
		potItem.allowGamepadMovement = false;
		gamepadCursor.OnEndGamepadInteraction();
	}

	public void OnGamepadUpdate()
	{
		// The cursor holds the pot while it drags it, and is free otherwise.
		if (potItem.dragging && !potItem.draggingWithMouse)
			gamepadCursor.Lock(((RectTransform)pot.transform).anchoredPosition);
		else
			gamepadCursor.Unlock();
	}
}
