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

	private void FixedUpdate()
	{
	}

	public void PickUpScrewdriver()
	{
	}

	public void ReleaseScrewdriver()
	{
	}

	private void CheckWin()
	{
	}

	private bool IsFinishedScrewing(Animator animator)
	{
		return default(bool);
	}

	public void OnGamepadConnected()
	{
	}

	/// <summary>
	/// The closingPanel flag tells whether the disconnect comes from the panel itself being closed.
	/// </summary>
	public void OnGamepadDisconnected(bool closingPanel)
	{
	}

	public void OnGamepadUpdate()
	{
	}

	public RepairShuttleBlastDeflector()
	{
	}

	private bool IsScrewAnimationDone(Animator animator)
	{
		return default(bool);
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
