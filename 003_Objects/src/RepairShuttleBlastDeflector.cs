using static GamepadCursor;
using Prefabs.UI.Task_Panels.Common;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Task panel that adds gamepad cursor support through IGamepadCursor and IGamepadCursorUpdate on
/// top of the draggable panel base.
/// </summary>
public class RepairShuttleBlastDeflector : DraggableTaskPanel, IGamepadCursor, IGamepadCursorUpdate
{
	/// <summary>The screw's animation state while the driver turns it out.</summary>
	private const string SCREW_STATE = "Unscrew";

	/// <summary>The driver's animator flag while it turns a screw.</summary>
	private const string DRIVER_SCREWING = "isScrewing";

	protected override void Awake()
	{
		base.Awake();
		screwdriver = new DraggableTaskPanel.DraggableItem(screwdriverObj.GetComponent<UnityEngine.UI.Image>());
		setupDraggableItem(screwdriver, (RectTransform)screwdriverObj.transform, (RectTransform)transform);
		driverAnimator = screwdriverObj.GetComponentInChildren<Animator>();
		driverPos = screwdriverObj.transform.localPosition;
		screwAnims = new List<Animator>();
		foreach (GameObject screw in screws)
			screwAnims.Add(screw.GetComponentInChildren<Animator>());
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		screwdriverObj.transform.localPosition = driverPos;
		foreach (GameObject screw in screws)
			screw.SetActive(true);
		// Each screw waits at the start of its turn-out, paused until the driver is on it.
		foreach (Animator screwAnim in screwAnims)
		{
			screwAnim.Play(SCREW_STATE, 0, 0f);
			screwAnim.speed = 0f;
		}
		screwdriver.allowMouseMovement = true;

		if (gamepadCursor != null && InputDeviceManager.DeviceType == InputDevice.Gamepad)
			OnGamepadConnected();

		// Unsubscribing first keeps repeated enables from adding the handler twice.
		InputDeviceManager.OnInputDeviceChanged -= OnInputDeviceChanged;
		InputDeviceManager.OnInputDeviceChanged += OnInputDeviceChanged;
	}

	private void OnDisable()
	{
		ReleaseScrewdriver();
		if (gamepadCursor != null)
			OnGamepadDisconnected(true);
		InputDeviceManager.OnInputDeviceChanged -= OnInputDeviceChanged;
	}

	private void Update()
	{
		// The held driver follows the pointer.
		if (screwdriver.dragging)
			screwdriver.DragItem();
	}

	/// <summary>
	/// The held driver's head on a screw turns it out (its animation runs); off every screw, the
	/// screws' animations and the screwing sound stop.
	/// </summary>
	private void FixedUpdate()
	{
		bool screwing = false;
		for (int i = 0; i < screws.Length; i++)
		{
			Animator screwAnim = screwAnims[i];
			if (!screws[i].activeSelf)
				continue;

			RectTransform screwRect = (RectTransform)screws[i].transform;
			bool onScrew = screwdriver.dragging && screwRect.rect.Contains(screwRect.InverseTransformPoint(driverHeadCollider.transform.position));
			screwAnim.speed = onScrew ? 1f : 0f;
			screwing |= onScrew;

			if (IsScrewAnimationDone(screwAnim))
			{
				// Turned out, the screw comes off.
				screws[i].SetActive(false);
				CheckWin();
			}
		}

		if (driverAnimator != null)
			driverAnimator.SetBool(DRIVER_SCREWING, screwing);
		if (screwing && !screwSource.isPlaying)
			screwSource.Play();
		else if (!screwing && screwSource.isPlaying)
			screwSource.Stop();
	}

	public void PickUpScrewdriver()
	{
		screwdriver.StartDragging(screwdriverObj.GetComponent<UnityEngine.UI.Image>(), true);
	}

	public void ReleaseScrewdriver()
	{
		ReleaseItem(screwdriver, screwdriverObj.transform, screwdriverObj.transform.parent.TransformPoint(driverPos));
	}

	/// <summary>Every screw out, the deflector is repaired: the task completes.</summary>
	private void CheckWin()
	{
		foreach (Animator screwAnim in screwAnims)
		{
			if (!IsFinishedScrewing(screwAnim))
				return;
		}
		ReleaseScrewdriver();
		CompleteTask();
	}

	/// <summary>Whether the screw is out: taken off, or its turn-out played to its end.</summary>
	private bool IsFinishedScrewing(Animator animator)
	{
		return !animator.gameObject.activeInHierarchy || IsScrewAnimationDone(animator);
	}

	public void OnGamepadConnected()
	{
		screwdriver.allowGamepadMovement = true;
		gamepadCursor.OnBeginGamepadInteraction(((RectTransform)screwdriverObj.transform).anchoredPosition, this);
	}

	/// <summary>
	/// The closingPanel flag tells whether the disconnect comes from the panel itself being closed.
	/// </summary>
	public void OnGamepadDisconnected(bool closingPanel)
	{
		screwdriver.allowGamepadMovement = false;
		gamepadCursor.OnEndGamepadInteraction();
	}

	public void OnGamepadUpdate()
	{
		// The cursor holds the driver while it drags it, and is free otherwise.
		if (screwdriver.dragging && !screwdriver.draggingWithMouse)
			gamepadCursor.Lock(((RectTransform)screwdriverObj.transform).anchoredPosition);
		else
			gamepadCursor.Unlock();
	}

	public RepairShuttleBlastDeflector()
	{
	}

	/// <summary>Whether the screw's turn-out animation has played to its end.</summary>
	private bool IsScrewAnimationDone(Animator animator)
	{
		AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
		return state.IsName(SCREW_STATE) && state.normalizedTime >= 1f;
	}

	[SerializeField]
	private GameObject screwdriverObj;

	/// <summary>
	/// Screws are assigned in the inspector; screwAnims holds Animator references of type Animator.
	/// </summary>
	[SerializeField]
	private GameObject[] screws;

	[SerializeField]
	private BoxCollider2D driverHeadCollider;

	[SerializeField]
	private AudioSource screwSource;

	private Vector3 driverPos;

	private Animator driverAnimator;

	/// <summary>
	/// The draggable item type is nested in DraggableTaskPanel, so it shares that base's drag
	/// handling.
	/// </summary>
	private DraggableTaskPanel.DraggableItem screwdriver;

	private List<Animator> screwAnims;
}
