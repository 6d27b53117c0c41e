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
