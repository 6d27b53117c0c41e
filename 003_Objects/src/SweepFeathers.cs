/*
 * Drives a sweeping task: the player drags a broom, and each physics step the broom's move since
 * the previous step is added to every shown feather that lay under it. A feather inside the pan's
 * rectangle is hidden with a poof and a sound, and once none is left the task completes. Awake
 * keeps the starting local positions of broom and feathers, and OnEnable puts them back on each
 * opening with new sprites and clink timers. With a gamepad, the cursor is locked to the broom
 * while it is held.
 */
using System.Collections.Generic;
using static GamepadCursor;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

public class SweepFeathers : DraggableTaskPanel, IGamepadCursor, IGamepadCursorUpdate
{
	[SerializeField]
	private RectTransform sweepArea;

	[SerializeField]
	private GameObject broom;

	[SerializeField]
	private GameObject[] feathers;

	[SerializeField]
	private Sprite[] featherSprites;

	[SerializeField]
	private RectTransform panTrigger;

	[SerializeField]
	private GameObject poofPrefab;

	[SerializeField]
	private SfxGroup sfx;

	[SerializeField]
	private bool hasGlassClinks;

	private Vector3 broomPos;

	private DraggableTaskPanel.DraggableItem broomItem;

	private Dictionary<GameObject, Image> featherImages;

	/// <summary>
	/// Local starting positions, taken once in Awake, so each opening lays the feathers back where
	/// the prefab put them.
	/// </summary>
	private Dictionary<GameObject, Vector3> featherPositions;

	/// <summary>
	/// World positions at the last step; a feather whose position changed since then may clink.
	/// </summary>
	private Dictionary<GameObject, Vector3> lastFeatherPositions;

	/// <summary>
	/// Time.time of each feather's last clink, set to 0 on opening so a first move can clink at
	/// once.
	/// </summary>
	private Dictionary<GameObject, float> lastClinkSound;

	/// <summary>Seconds between two clinks of the same feather.</summary>
	private const float CLINK_INTERVAL = 0.3f;

	/// <summary>Where the held broom was at the last physics step, to push the feathers by its move.</summary>
	private Vector3 lastBroomPosition;

	protected override void Awake()
	{
		base.Awake();
		broomItem = new DraggableTaskPanel.DraggableItem(broom.GetComponent<Image>());
		setupDraggableItem(broomItem, (RectTransform)broom.transform, (RectTransform)transform);
		broomPos = broom.transform.localPosition;
		featherImages = new Dictionary<GameObject, Image>();
		featherPositions = new Dictionary<GameObject, Vector3>();
		lastFeatherPositions = new Dictionary<GameObject, Vector3>();
		lastClinkSound = new Dictionary<GameObject, float>();
		foreach (GameObject feather in feathers)
		{
			featherImages[feather] = feather.GetComponent<Image>();
			featherPositions[feather] = feather.transform.localPosition;
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		broom.transform.localPosition = broomPos;
		// The feathers lie where the prefab put them, each with a feather picture drawn at random.
		foreach (GameObject feather in feathers)
		{
			feather.SetActive(true);
			feather.transform.localPosition = featherPositions[feather];
			if (featherSprites != null && featherSprites.Length > 0)
				featherImages[feather].sprite = featherSprites[Random.Range(0, featherSprites.Length)];
			// Taken after the move back, so the reset itself does not count as a move and clink.
			lastFeatherPositions[feather] = feather.transform.position;
			lastClinkSound[feather] = 0f;
		}

		if (gamepadCursor != null && InputDeviceManager.DeviceType == InputDevice.Gamepad)
			OnGamepadConnected();
	}

	private void OnDisable()
	{
		// Closing lets go of the broom and puts it back in its place.
		ChangeBroomState(false);
		if (gamepadCursor != null)
			OnGamepadDisconnected(true);
	}

	private void FixedUpdate()
	{
		Vector3 broomMove = Vector3.zero;
		if (broomItem.dragging)
		{
			broomItem.DragItem();
			// The move since the last step, e.g. a broom at x 100 then dragged to x 112 gives (12,
			// 0, 0).
			broomMove = broom.transform.position - lastBroomPosition;
		}
		lastBroomPosition = broom.transform.position;

		RectTransform broomRect = (RectTransform)broom.transform;
		foreach (GameObject feather in feathers)
		{
			if (!feather.activeSelf)
				continue;

			// The held broom sweeps the feathers it touches along with its move.
			Vector3 position = feather.transform.position;
			// Taking the move back off the feather tests it against where the broom was, so a
			// feather the broom was over is carried along.
			if (broomMove != Vector3.zero && broomRect.rect.Contains(broomRect.InverseTransformPoint(position - broomMove)))
				feather.transform.position = position += broomMove;

			// Only a feather that moved clinks, each at most once per CLINK_INTERVAL.
			if (hasGlassClinks && (position - lastFeatherPositions[feather]).sqrMagnitude > 0f && Time.time - lastClinkSound[feather] > CLINK_INTERVAL)
			{
				lastClinkSound[feather] = Time.time;
				sfx.Play("Clink");
			}
			lastFeatherPositions[feather] = position;

			// Swept into the pan, the feather goes in a poof.
			if (panTrigger.rect.Contains(panTrigger.InverseTransformPoint(position)))
			{
				if (poofPrefab != null)
					Instantiate(poofPrefab, position, Quaternion.identity, transform).SetActive(true);
				feather.SetActive(false);
				sfx.Play("Poof");
				// Checked as each feather goes, so the step that hides the last one completes the
				// task.
				CheckWinCondition();
			}
		}
	}

	/// <summary>Every feather in the pan, the task completes.</summary>
	private void CheckWinCondition()
	{
		foreach (GameObject feather in feathers)
		{
			if (feather.activeSelf)
				return;
		}
		ChangeBroomState(false);
		CompleteTask();
	}

	public void ChangeBroomState(bool grabbed)
	{
		if (grabbed)
		{
			broomItem.StartDragging(broom.GetComponent<Image>(), true);
			// The next step measures the move from where the broom was grabbed.
			lastBroomPosition = broom.transform.position;
			sfx.Play("Grab");
			return;
		}
		// Let go, the broom goes back to its place.
		broomItem.StopDragging(false);
		broom.transform.localPosition = broomPos;
	}

	public void OnGamepadConnected()
	{
		broomItem.allowGamepadMovement = true;
		gamepadCursor.OnBeginGamepadInteraction(((RectTransform)broom.transform).anchoredPosition, this);
	}

	public void OnGamepadDisconnected(bool closingPanel)
	{
		broomItem.allowGamepadMovement = false;
		gamepadCursor.OnEndGamepadInteraction();
	}

	public void OnGamepadUpdate()
	{
		// The cursor holds the broom while it sweeps, and is free otherwise.
		if (broomItem.dragging)
			gamepadCursor.Lock(((RectTransform)broom.transform).anchoredPosition);
		else
			gamepadCursor.Unlock();
	}
}
