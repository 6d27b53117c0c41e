using UnityEngine;
using UnityEngine.UI;
using Prefabs.UI.Task_Panels.Common;

/// <summary>
/// Panel built on DraggableTaskPanel. Pot limits come from the inspector, and the offsets and sizes
/// below are kept only at runtime.
/// </summary>
public class GetWater : DraggableTaskPanel
{
	[SerializeField]
	private Image invertedMask;

	[SerializeField]
	private Image waterStream;

	[SerializeField]
	private GameObject potBack;

	[SerializeField]
	private Vector3 potMaskOffset;

	[SerializeField]
	private float potHoldOffsetY;

	[SerializeField]
	private float potMaxHeight;

	/// <summary>
	/// The inspector does not check that potMinHeight is below potMaxHeight, so the pair must be
	/// set consistently by hand.
	/// </summary>
	[SerializeField]
	private float potMinHeight;

	[SerializeField]
	private float potPourDistance;

	[SerializeField]
	private float potPourCenter;

	[SerializeField]
	private Animator waterStreamAnimator;

	[SerializeField]
	private AudioSource waterInPondSource;

	[SerializeField]
	private AudioSource waterInPotSource;

	/// <summary>
	/// These fields are private and not serialized, so they start at zero vectors on every
	/// instance.
	/// </summary>
	private Vector3 waterStreamOffset;

	private Vector3 invertedMaskSize;

	private Vector3 lastPos;

	private Vector3 potInitialPos;

	private float fillTime;

	private DraggableItem potItem;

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
}
