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

	/// <summary>Seconds the bucket stays down in the water to fill.</summary>
	private const float FillTime = 1f;

	/// <summary>The panel opens afresh: the bucket hangs up, empty.</summary>
	protected override void OnEnable()
	{
		base.OnEnable();
		bucket.sprite = bucketUp;
		_delta = 0f;
		ended = false;
	}

	/// <summary>A click on the bucket lowers it into the water (a bucket already down takes no click).</summary>
	public void BucketClick()
	{
		if (ended || _delta > 0f)
			return;
		bucket.sprite = bucketDown;
		_delta = FillTime;
		sfx.Play();
	}

	/// <summary>Once the bucket has been down its time, it comes up full: the water is got and the task completes.</summary>
	public void Update()
	{
		if (ended || _delta <= 0f)
			return;
		_delta -= Time.deltaTime;
		if (_delta > 0f)
			return;
		bucket.sprite = bucketUp;
		ended = true;
		CompleteTask();
	}
}
