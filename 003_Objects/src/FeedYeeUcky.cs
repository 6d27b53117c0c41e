using DG.Tweening;
using static GamepadCursor;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Also implements IGamepadCursorUpdate, giving it an OnGamepadUpdate hook the other panels here
/// lack.
/// </summary>
public class FeedYeeUcky : DraggableTaskPanel, IGamepadCursor, IGamepadCursorUpdate
{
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

	private void CheckWin()
	{
	}

	public void OnGamepadUpdate()
	{
	}

	public void OnGamepadConnected()
	{
	}

	public void OnGamepadDisconnected(bool closingPanel)
	{
	}

	[SerializeField]
	private RectTransform[] foods;

	[SerializeField]
	private Transform foodParent;

	[SerializeField]
	private RectTransform mouthTrigger;

	[SerializeField]
	private GameObject[] mouthObjects;

	[SerializeField]
	private AudioClip eatingClip;

	private DraggableTaskPanel.DraggableItem foodItem;

	/// <summary>
	/// This is private and lacks SerializeField, so the inspector never sets it and it must be
	/// filled at runtime.
	/// </summary>
	private bool[] foodStates;

	private Vector3[] foodLocalPositions;

	private RectTransform spearFood;

	private float eatAnimTimer;

	private float eatAnimLength;
}
