using UnityEngine;
using UnityEngine.UI;
using Prefabs.UI.Task_Panels.Common;

/// <summary>
/// Panel built on DraggableTaskPanel. Sounds are plain AudioClip fields rather than an SfxGroup.
/// </summary>
public class FixFireDesert : DraggableTaskPanel
{
	[SerializeField]
	private Animator bucketAnimator;

	[SerializeField]
	private Animator[] fire;

	/// <summary>
	/// Not serialized, unlike the fire animators, so it is never filled from the inspector.
	/// </summary>
	private RectTransform[] fireRects;

	[SerializeField]
	private GameObject bucketObj;

	[SerializeField]
	private GameObject smokeCenter;

	[SerializeField]
	private AudioClip burnLoop;

	[SerializeField]
	private AudioClip bucketSplash;

	[SerializeField]
	private AudioClip extinguishClip;

	private DraggableItem bucket;

	private float bucketCooldown;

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

	private void DumpBucket()
	{
	}

	private void ClosePanel()
	{
	}
}
