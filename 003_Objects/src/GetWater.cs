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

	/// <summary>Seconds under the stream the pot takes to fill.</summary>
	private const float FillDuration = 2f;

	/// <summary>The pot is the panel's draggable item: where it rests, and the full size of its water's mask, are kept.</summary>
	protected override void Awake()
	{
		base.Awake();
		potItem = draggableItems[0];
		potInitialPos = potItem.transform.localPosition;
		invertedMaskSize = invertedMask.rectTransform.sizeDelta;
	}

	/// <summary>The panel opens afresh: the pot back in its place, empty; the water falls into the pond.</summary>
	protected override void OnEnable()
	{
		base.OnEnable();
		potItem.StopDragging(false);
		potItem.transform.localPosition = potInitialPos;
		lastPos = potInitialPos;
		fillTime = 0f;
		invertedMask.rectTransform.sizeDelta = invertedMaskSize;
		waterStreamAnimator.SetBool("InPot", false);
		waterInPondSource.Play();
	}

	private void OnDisable()
	{
		potItem.StopDragging(false);
		waterInPondSource.Stop();
		waterInPotSource.Stop();
	}

	/// <summary>
	/// The pot, taken by a press on it, is carried by the pointer (potHoldOffsetY below it, between potMinHeight and
	/// potMaxHeight) and let go where it is; its back and its water's mask (at potMaskOffset) go with it. Under the
	/// stream (within potPourDistance of potPourCenter) the water falls into it, and is heard there: its water rises
	/// (the inverted mask shrinks) and, full, the task completes.
	/// </summary>
	private void Update()
	{
		Transform pot = potItem.transform;
		if (fillTime >= FillDuration)
			return;
		if (Input.GetMouseButtonDown(0) && RectTransformUtility.RectangleContainsScreenPoint((RectTransform)pot, Input.mousePosition, null))
			potItem.GrabItem(false);
		else if (Input.GetMouseButtonUp(0))
			potItem.StopDragging(false);
		if (potItem.isDragging)
		{
			Vector3 held = pot.parent.InverseTransformPoint(Input.mousePosition) + Vector3.down * potHoldOffsetY;
			pot.localPosition = new Vector3(held.x, Mathf.Clamp(held.y, potMinHeight, potMaxHeight), potInitialPos.z);
		}
		potBack.transform.localPosition += pot.localPosition - lastPos;
		lastPos = pot.localPosition;
		invertedMask.transform.localPosition = pot.localPosition + potMaskOffset;

		bool inPot = Mathf.Abs(pot.localPosition.x - potPourCenter) <= potPourDistance;
		if (inPot != waterStreamAnimator.GetBool("InPot"))
		{
			waterStreamAnimator.SetBool("InPot", inPot);
			(inPot ? waterInPondSource : waterInPotSource).Stop();
			(inPot ? waterInPotSource : waterInPondSource).Play();
		}
		if (!inPot)
			return;
		fillTime += Time.deltaTime;
		invertedMask.rectTransform.sizeDelta = new Vector2(invertedMaskSize.x, invertedMaskSize.y * (1f - Mathf.Clamp01(fillTime / FillDuration)));
		if (fillTime >= FillDuration)
		{
			potItem.StopDragging(false);
			waterInPotSource.Stop();
			CompleteTask();
		}
	}
}
