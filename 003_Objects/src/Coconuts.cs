using UnityEngine;
using Prefabs.UI.Task_Panels.Common;

/// <summary>
/// Panel built on DraggableTaskPanel. Its per-coconut state is held in separate arrays rather than
/// one record.
/// </summary>
public class Coconuts : DraggableTaskPanel
{
	[SerializeField]
	private GameObject stick;

	[SerializeField]
	private GameObject stickTarget;

	[SerializeField]
	private RectTransform[] coconuts;

	[SerializeField]
	private SfxGroup sfx;

	private DraggableItem stickItem;

	private Vector2[] initialCoconutPositions;

	private bool[] stickTouchingCoconuts;

	private bool[] coconutsDropping;

	private float[] coconutsShakeTimer;

	private int[] coconutsShakeCount;

	private bool[] sfxPlayed;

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

	private void DropCoconut(int index)
	{
	}

	/// <summary>
	/// An iterator signature that returns null directly instead of yielding.
	/// </summary>
	private System.Collections.IEnumerator DropCoconutSFXDelay(int index, float duration)
	{
		return null;
	}
}
