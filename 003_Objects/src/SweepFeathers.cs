using System.Collections.Generic;
using static GamepadCursor;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Feather sweeping panel; the broom is the only draggable item.
/// </summary>
public class SweepFeathers : DraggableTaskPanel, IGamepadCursor, IGamepadCursorUpdate
{
	[SerializeField]
	private RectTransform sweepArea;

	[SerializeField]
	private GameObject broom;

	[SerializeField]
	private GameObject[] feathers;

	[SerializeField]
	private Sprite[] featherSprites;

	[SerializeField]
	private RectTransform panTrigger;

	[SerializeField]
	private GameObject poofPrefab;

	[SerializeField]
	private SfxGroup sfx;

	[SerializeField]
	private bool hasGlassClinks;

	private Vector3 broomPos;

	private DraggableTaskPanel.DraggableItem broomItem;

	/// <summary>
	/// All four dictionaries are keyed by the same feather objects taken from the feathers array.
	/// </summary>
	private Dictionary<GameObject, Image> featherImages;

	private Dictionary<GameObject, Vector3> featherPositions;

	/// <summary>
	/// Paired with featherPositions so movement between physics steps can be measured.
	/// </summary>
	private Dictionary<GameObject, Vector3> lastFeatherPositions;

	/// <summary>
	/// Per-feather time, used only when hasGlassClinks is set.
	/// </summary>
	private Dictionary<GameObject, float> lastClinkSound;

	protected override void Awake()
	{
	}

	protected override void OnEnable()
	{
	}

	private void OnDisable()
	{
	}

	private void FixedUpdate()
	{
	}

	private void CheckWinCondition()
	{
	}

	public void ChangeBroomState(bool grabbed)
	{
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
