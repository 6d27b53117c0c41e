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

	/// <summary>Seconds before the bucket can be dumped again.</summary>
	private const float BUCKET_COOLDOWN = 1f;

	protected override void Awake()
	{
		base.Awake();
		fireRects = new RectTransform[fire.Length];
		for (int i = 0; i < fire.Length; i++)
			fireRects[i] = fire[i].GetComponent<RectTransform>();
		bucket = new DraggableItem(bucketObj.GetComponent<Image>());
		setupDraggableItem(bucket, (RectTransform)bucketObj.transform, (RectTransform)transform);
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// Every fire burns again, and is heard.
		foreach (Animator flame in fire)
		{
			flame.gameObject.SetActive(true);
			flame.SetBool("Fire", true);
		}
		bucket.StopDragging(true);
		bucketCooldown = 0f;
		if (smokeCenter != null)
			smokeCenter.SetActive(false);
		if (burnLoop != null)
		{
			audioSource.clip = burnLoop;
			audioSource.loop = true;
			audioSource.Play();
		}
	}

	private void OnDisable()
	{
		bucket.StopDragging(true);
		audioSource.Stop();
	}

	private void Update()
	{
		// A press on the bucket takes it up; let go, it goes back to its place.
		if (!bucket.dragging && Input.GetMouseButtonDown(0) && RectTransformUtility.RectangleContainsScreenPoint((RectTransform)bucketObj.transform, Input.mousePosition, null))
			bucket.StartDragging(bucketObj.GetComponent<Image>(), true);
		if (!bucket.dragging)
			return;
		if (Input.GetMouseButtonUp(0))
		{
			bucket.StopDragging(true);
			return;
		}
		bucket.DragItem();

		// Held over a burning fire, the bucket is dumped on it (once its cooldown has passed).
		if (Time.time < bucketCooldown)
			return;
		for (int i = 0; i < fire.Length; i++)
		{
			if (fire[i].GetBool("Fire") && fireRects[i].rect.Contains(fireRects[i].InverseTransformPoint(bucketObj.transform.position)))
			{
				DumpBucket();
				return;
			}
		}
	}

	/// <summary>The water puts out the fires under the bucket; with none left burning the panel is done.</summary>
	private void DumpBucket()
	{
		bucketCooldown = Time.time + BUCKET_COOLDOWN;
		if (bucketAnimator != null)
			bucketAnimator.SetTrigger("Dump");
		if (bucketSplash != null)
			audioSource.PlayOneShot(bucketSplash);
		if (smokeCenter != null)
		{
			smokeCenter.transform.position = bucketObj.transform.position;
			smokeCenter.SetActive(true);
		}

		bool burning = false;
		for (int i = 0; i < fire.Length; i++)
		{
			if (fire[i].GetBool("Fire") && fireRects[i].rect.Contains(fireRects[i].InverseTransformPoint(bucketObj.transform.position)))
			{
				fire[i].SetBool("Fire", false);
				if (extinguishClip != null)
					audioSource.PlayOneShot(extinguishClip);
			}
			burning |= fire[i].GetBool("Fire");
		}
		if (!burning)
			ClosePanel();
	}

	private void ClosePanel()
	{
		bucket.StopDragging(true);
		audioSource.Stop();
		CompleteTask();
	}
}
