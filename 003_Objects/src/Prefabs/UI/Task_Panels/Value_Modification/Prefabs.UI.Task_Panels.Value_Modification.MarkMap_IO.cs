using System.Collections.Generic;
using System.Linq;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Value_Modification;

/// <summary>
/// Connect-the-spots task panel; dots and lines are spawned per connection and tracked so they can
/// be removed.
/// </summary>
public class MarkMap_IO : TaskPanel
{
	[SerializeField]
	private Sprite[] spotSprites;

	[SerializeField]
	private RectTransform[] spotRectTransforms;

	[SerializeField]
	private Image[] slotImages;

	[SerializeField]
	private GameObject connectionDotPrefab;

	[SerializeField]
	private GameObject connectionLinePrefab;

	[SerializeField]
	private Transform connectionDotContainer;

	[SerializeField]
	private Transform connectionLineContainer;

	[SerializeField]
	private Image crossImage;

	[Header("SFX")]
	[SerializeField]
	private AudioClip firstDotClip;

	[SerializeField]
	private AudioClip connectClip;

	[SerializeField]
	private AudioClip failClip;

	[Header("Gamepad")]
	[SerializeField]
	private RectTransform mainFrame;

	[SerializeField]
	private GamepadCursor gamepadCursor;

	/// <summary>
	/// Starting position for the gamepad cursor, in the panel's local units, paired with the Y
	/// constant below.
	/// </summary>
	private const float GAMEPAD_MOUSE_START_POSITION_X = 1062f;

	private const float GAMEPAD_MOUSE_START_POSITION_Y = -650f;

	/// <summary>
	/// Spot order the player must connect; selections are compared against this.
	/// </summary>
	private int[] targetSpotIndexes;

	/// <summary>
	/// Spots chosen so far, kept in click order so each new pick can be checked against the target
	/// at the same index.
	/// </summary>
	private List<int> selectedSpotIndexes;

	private List<GameObject> spawnedDots;

	private List<GameObject> spawnedLines;

	/// <summary>
	/// The panel opens on a new route: as many spots as there are slots, drawn at random, each slot showing its spot;
	/// the dots and lines of the last try are removed.
	/// </summary>
	protected override void OnEnable()
	{
		base.OnEnable();
		foreach (GameObject spawned in (spawnedDots ?? new List<GameObject>()).Concat(spawnedLines ?? new List<GameObject>()))
			if (spawned != null) Destroy(spawned);
		spawnedDots = new List<GameObject>();
		spawnedLines = new List<GameObject>();
		selectedSpotIndexes = new List<int>();
		targetSpotIndexes = ShuffleListObjects(Enumerable.Range(0, spotRectTransforms.Length).ToList()).Take(slotImages.Length).ToArray();
		for (int i = 0; i < slotImages.Length; i++)
			slotImages[i].sprite = spotSprites[targetSpotIndexes[i]];
		crossImage.enabled = false;
	}

	/// <summary>A click on a spot not yet marked marks it.</summary>
	private void Update()
	{
		var mouse = UnityEngine.InputSystem.Mouse.current;
		if (mouse == null || IsClosing() || !mouse.leftButton.wasPressedThisFrame)
			return;
		Vector2 point = mouse.position.ReadValue();
		int spot = System.Array.FindIndex(spotRectTransforms, rect => RectTransformUtility.RectangleContainsScreenPoint(rect, point, null));
		if (spot >= 0 && !selectedSpotIndexes.Contains(spot))
			SelectSpot(spot);
	}

	/// <summary>
	/// The spot is marked: the next of the route gets its dot, joined by a line to the last one (the route marked whole
	/// completes the task); any other is crossed out and the task fails.
	/// </summary>
	private void SelectSpot(int spot)
	{
		RectTransform place = spotRectTransforms[spot];
		if (spot != targetSpotIndexes[selectedSpotIndexes.Count])
		{
			crossImage.enabled = true;
			crossImage.rectTransform.position = place.position;
			EmitSound(failClip);
			FailAndClose();
			return;
		}
		selectedSpotIndexes.Add(spot);
		GameObject dot = Instantiate(connectionDotPrefab, connectionDotContainer);
		dot.transform.position = place.position;
		spawnedDots.Add(dot);
		if (selectedSpotIndexes.Count > 1)
		{
			Vector3 from = spotRectTransforms[selectedSpotIndexes[selectedSpotIndexes.Count - 2]].position, delta = place.position - from;
			GameObject line = Instantiate(connectionLinePrefab, connectionLineContainer);
			line.transform.position = from + delta / 2f;
			line.transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(delta.y, delta.x) * Mathf.Rad2Deg);
			if (line.transform is RectTransform rect)
				rect.sizeDelta = new Vector2(delta.magnitude, rect.sizeDelta.y);
			spawnedLines.Add(line);
		}
		EmitSound(selectedSpotIndexes.Count == 1 ? firstDotClip : connectClip);
		if (selectedSpotIndexes.Count == targetSpotIndexes.Length)
			CompleteTask();
	}
}
