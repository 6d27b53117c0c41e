using UnityEngine;
using UnityEngine.UI;
using Prefabs.UI.Task_Panels.Common;

/// <summary>
/// Panel built on DraggableTaskPanel. Awake and OnEnable override the base versions and do not call
/// them, so base setup does not run from here.
/// </summary>
public class CutWheat : DraggableTaskPanel
{
	[SerializeField]
	private Animator scytheAnimator;

	[SerializeField]
	private Transform scytheTrigger;

	[SerializeField]
	private Image[] wheatTops;

	[SerializeField]
	private RectTransform[] wheatTriggers;

	[SerializeField]
	private GameObject[] wheatCutlines;

	[SerializeField]
	private SfxGroup sfx;

	private Vector2[] wheatTopPositions;

	private Vector2[] wheatTopEndPositions;

	private Vector3[] wheatTopEndRotations;

	private DraggableItem scytheItem;

	private float swingDelay;

	private float[] wheatsCutTimes;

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

	/// <summary>
	/// Takes no arguments and returns nothing, so any swing state lives in the fields above.
	/// </summary>
	private void SwingSycthe()
	{
	}

	private void CheckWin()
	{
	}
}
