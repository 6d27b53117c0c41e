using UnityEngine;
using UnityEngine.UI;
using Prefabs.UI.Task_Panels.Common;

/// <summary>
/// Derives from TaskPanel, not the draggable variant. Update is public here, unlike the other
/// panels.
/// </summary>
public class FixFireGetWater_IO : TaskPanel
{
	[SerializeField]
	private Image bucket;

	[SerializeField]
	private Sprite bucketUp;

	[SerializeField]
	private Sprite bucketDown;

	[SerializeField]
	private SfxGroup sfx;

	private float _delta;

	private bool ended;

	protected override void OnEnable()
	{
	}

	public void BucketClick()
	{
	}

	public void Update()
	{
	}
}
