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

	protected override void Awake()
	{
	}

	protected override void OnEnable()
	{
	}

	private void OnDisable()
	{
	}

	private void Update()
	{
	}

	private void FinishPouring()
	{
	}

	private void SetPouring(bool shouldPour)
	{
	}

	/// <summary>
	/// Returns false for every rect and point.
	/// </summary>
	private bool PointContainedByRect(RectTransform rect, Vector3 point)
	{
		return false;
	}

	/// <summary>
	/// Public so it can be called from outside the panel.
	/// </summary>
	public void ChangPotGrabbedState(bool grabbed)
	{
	}

	public void OnGamepadConnected()
	{
	}

	/// <summary>
	/// The flag tells the hook whether the disconnect happens while the panel is closing.
	/// </summary>
	public void OnGamepadDisconnected(bool closingPanel)
	{
	}

	public void OnGamepadUpdate()
	{
	}
}
