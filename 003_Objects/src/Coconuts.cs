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

	/// <summary>Pokes of the stick that knock a coconut down.</summary>
	private const int SHAKES_TO_DROP = 3;

	/// <summary>Seconds a poked coconut shakes.</summary>
	private const float SHAKE_DURATION = 0.3f;

	/// <summary>Units a second a dropped coconut falls, and how far it falls before it is gone.</summary>
	private const float DROP_SPEED = 600f;
	private const float DROP_DISTANCE = 400f;

	protected override void Awake()
	{
		base.Awake();
		UnityEngine.UI.Image stickImage = stick.GetComponent<UnityEngine.UI.Image>();
		stickItem = new DraggableItem(stickImage);
		setupDraggableItem(stickItem, stickImage.rectTransform, (RectTransform)transform);
		initialCoconutPositions = new Vector2[coconuts.Length];
		for (int i = 0; i < coconuts.Length; i++)
			initialCoconutPositions[i] = coconuts[i].anchoredPosition;
		stickTouchingCoconuts = new bool[coconuts.Length];
		coconutsDropping = new bool[coconuts.Length];
		coconutsShakeTimer = new float[coconuts.Length];
		coconutsShakeCount = new int[coconuts.Length];
		sfxPlayed = new bool[coconuts.Length];
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// Every coconut hangs in its place again.
		for (int i = 0; i < coconuts.Length; i++)
		{
			coconuts[i].gameObject.SetActive(true);
			coconuts[i].anchoredPosition = initialCoconutPositions[i];
			coconuts[i].localEulerAngles = Vector3.zero;
			stickTouchingCoconuts[i] = false;
			coconutsDropping[i] = false;
			coconutsShakeTimer[i] = 0f;
			coconutsShakeCount[i] = 0;
			sfxPlayed[i] = false;
		}
		stickItem.StopDragging(true);
	}

	private void OnDisable()
	{
		StopAllCoroutines();
		stickItem.StopDragging(true);
	}

	private void Update()
	{
		// A press on the stick takes it up; let go, it goes back to its place.
		if (!stickItem.dragging && Input.GetMouseButtonDown(0) && RectTransformUtility.RectangleContainsScreenPoint((RectTransform)stick.transform, Input.mousePosition, null))
			stickItem.StartDragging(stick.GetComponent<UnityEngine.UI.Image>(), true);
		if (stickItem.dragging)
		{
			if (Input.GetMouseButtonUp(0))
				stickItem.StopDragging(true);
			else
				stickItem.DragItem();
		}

		for (int i = 0; i < coconuts.Length; i++)
		{
			if (coconutsDropping[i])
			{
				// A dropped coconut falls out of the tree.
				coconuts[i].anchoredPosition += Vector2.down * (DROP_SPEED * Time.deltaTime);
				if (initialCoconutPositions[i].y - coconuts[i].anchoredPosition.y >= DROP_DISTANCE)
					coconuts[i].gameObject.SetActive(false);
				continue;
			}

			// Each new touch of the held stick's tip pokes the coconut: it shakes, and enough pokes drop it.
			bool touching = stickItem.dragging && coconuts[i].rect.Contains(coconuts[i].InverseTransformPoint(stickTarget.transform.position));
			if (touching && !stickTouchingCoconuts[i])
			{
				coconutsShakeTimer[i] = SHAKE_DURATION;
				sfx.Play("Shake");
				if (++coconutsShakeCount[i] >= SHAKES_TO_DROP)
					DropCoconut(i);
			}
			stickTouchingCoconuts[i] = touching;

			if (coconutsShakeTimer[i] > 0f)
			{
				coconutsShakeTimer[i] -= Time.deltaTime;
				coconuts[i].localEulerAngles = new Vector3(0f, 0f, coconutsShakeTimer[i] > 0f ? Mathf.Sin(Time.time * 60f) * 10f : 0f);
			}
		}
	}

	private void DropCoconut(int index)
	{
		coconutsDropping[index] = true;
		coconuts[index].localEulerAngles = Vector3.zero;
		StartCoroutine(DropCoconutSFXDelay(index, DROP_DISTANCE / DROP_SPEED));

		// Every coconut down, the task completes.
		foreach (bool dropping in coconutsDropping)
		{
			if (!dropping)
				return;
		}
		CompleteTask();
	}

	/// <summary>The coconut's thud is heard once, when it lands.</summary>
	private System.Collections.IEnumerator DropCoconutSFXDelay(int index, float duration)
	{
		yield return new WaitForSeconds(duration);
		if (sfxPlayed[index])
			yield break;
		sfxPlayed[index] = true;
		sfx.Play("Thud");
	}
}
