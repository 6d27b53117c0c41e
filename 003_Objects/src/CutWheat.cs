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

	/// <summary>Seconds between two swings of the scythe.</summary>
	private const float SWING_DELAY = 0.3f;

	/// <summary>How far a cut top falls, and how far it turns as it does.</summary>
	private const float CUT_FALL_DISTANCE = 60f;
	private const float CUT_FALL_ROTATION = 75f;

	/// <summary>Seconds a cut top takes to fall.</summary>
	private const float CUT_FALL_DURATION = 0.4f;

	protected override void Awake()
	{
		base.Awake();
		Image scythe = scytheAnimator.GetComponent<Image>();
		scytheItem = new DraggableItem(scythe);
		setupDraggableItem(scytheItem, scythe.rectTransform, (RectTransform)transform);
		wheatTopPositions = new Vector2[wheatTops.Length];
		wheatTopEndPositions = new Vector2[wheatTops.Length];
		wheatTopEndRotations = new Vector3[wheatTops.Length];
		for (int i = 0; i < wheatTops.Length; i++)
		{
			wheatTopPositions[i] = wheatTops[i].rectTransform.anchoredPosition;
			// A cut top drops down and tips over, to its left or right in turn.
			wheatTopEndPositions[i] = wheatTopPositions[i] + Vector2.down * CUT_FALL_DISTANCE;
			wheatTopEndRotations[i] = new Vector3(0f, 0f, i % 2 == 0 ? CUT_FALL_ROTATION : -CUT_FALL_ROTATION);
		}
		wheatsCutTimes = new float[wheatTops.Length];
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// Every stalk stands uncut.
		for (int i = 0; i < wheatTops.Length; i++)
		{
			wheatTops[i].rectTransform.anchoredPosition = wheatTopPositions[i];
			wheatTops[i].rectTransform.localEulerAngles = Vector3.zero;
			wheatCutlines[i].SetActive(false);
			wheatsCutTimes[i] = -1f;
		}
		swingDelay = 0f;
		scytheItem.StopDragging(true);
	}

	private void OnDisable()
	{
		scytheItem.StopDragging(true);
	}

	private void Update()
	{
		// A press on the scythe takes it up; let go, it goes back to its place.
		RectTransform scythe = (RectTransform)scytheAnimator.transform;
		if (!scytheItem.dragging && Input.GetMouseButtonDown(0) && RectTransformUtility.RectangleContainsScreenPoint(scythe, Input.mousePosition, null))
			scytheItem.StartDragging(scytheAnimator.GetComponent<Image>(), true);
		if (scytheItem.dragging)
		{
			if (Input.GetMouseButtonUp(0))
				scytheItem.StopDragging(true);
			else
				scytheItem.DragItem();
		}

		if (swingDelay > 0f)
			swingDelay -= Time.deltaTime;

		// The held scythe's blade in an uncut stalk swings and cuts it.
		for (int i = 0; i < wheatTriggers.Length; i++)
		{
			if (scytheItem.dragging && swingDelay <= 0f && wheatsCutTimes[i] < 0f
				&& wheatTriggers[i].rect.Contains(wheatTriggers[i].InverseTransformPoint(scytheTrigger.position)))
			{
				SwingSycthe();
				wheatsCutTimes[i] = Time.time;
				wheatCutlines[i].SetActive(true);
				CheckWin();
			}

			// A cut top falls over.
			if (wheatsCutTimes[i] >= 0f)
			{
				float t = Mathf.Clamp01((Time.time - wheatsCutTimes[i]) / CUT_FALL_DURATION);
				wheatTops[i].rectTransform.anchoredPosition = Vector2.Lerp(wheatTopPositions[i], wheatTopEndPositions[i], t);
				wheatTops[i].rectTransform.localEulerAngles = Vector3.Lerp(Vector3.zero, wheatTopEndRotations[i], t);
			}
		}
	}

	private void SwingSycthe()
	{
		swingDelay = SWING_DELAY;
		scytheAnimator.SetTrigger("Swing");
		sfx.Play("Swing");
	}

	/// <summary>Every stalk cut, the task completes.</summary>
	private void CheckWin()
	{
		foreach (float cutTime in wheatsCutTimes)
		{
			if (cutTime < 0f)
				return;
		}
		CompleteTask();
	}
}
