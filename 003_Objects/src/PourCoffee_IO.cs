using static GamepadCursor;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

public partial class PourCoffee_IO : DraggableTaskPanel, IGamepadCursor, IGamepadCursorUpdate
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
	private Animator steamAnimator;

	[SerializeField]
	private SfxGroup sfx;

	private DraggableItem potItem;

	private bool isPouring;

	/// <summary>
	/// Stored as a float timestamp of the last pouring on/off switch.
	/// </summary>
	private float lastPourStateChange;

	private float potRotation;

	private Vector3 potPos;

	/// <summary>Seconds of pouring that fill the cup (as long as the tea's pour).</summary>
	private const float POUR_TIME = 2f;

	/// <summary>How far the pot tips while it pours (as the tea's pot does).</summary>
	private const float POUR_ANGLE = -39f;

	protected override void Awake()
	{
		base.Awake();
		potItem = new DraggableItem(pot, true, null);
		potPos = pot.transform.localPosition;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		pot.transform.localPosition = potPos;
		SetPouring(false);
	}

	/// <summary>
	/// The pot, pressed, follows the pointer until let go (then back in its place); held over the cup (the pour
	/// trigger) it tips and pours, and after POUR_TIME of pouring the cup is full: the task is done.
	/// </summary>
	private void Update()
	{
		if (Input.GetMouseButtonDown(0) && RectTransformUtility.RectangleContainsScreenPoint(potTrigger, Input.mousePosition))
			potItem.StartDragging(potImage);
		if (potItem.isDragging && !Input.GetMouseButton(0))
		{
			potItem.StopDragging(false);
			pot.transform.localPosition = potPos;
		}
		potItem.DragItem();
		bool pour = potItem.isDragging && RectTransformUtility.RectangleContainsScreenPoint(pourTrigger, pot.transform.position);
		if (pour != isPouring)
			SetPouring(pour);
		else if (isPouring && Time.time - lastPourStateChange >= POUR_TIME)
			CompleteTask();
	}

	/// <summary>The pot tips and pours (steaming, with its sound), or stands up again.</summary>
	private void SetPouring(bool pour)
	{
		isPouring = pour;
		lastPourStateChange = Time.time;
		potRotation = pour ? POUR_ANGLE : 0f;
		pot.transform.localEulerAngles = Vector3.forward * potRotation;
		steamAnimator.gameObject.SetActive(pour);
		if (pour)
			sfx.Play();
		else
			sfx.Pause();
	}

	public void OnGamepadConnected()
	{
	}

	public void OnGamepadDisconnected(bool closingPanel)
	{
	}

	public void OnGamepadUpdate()
	{
	}
}
