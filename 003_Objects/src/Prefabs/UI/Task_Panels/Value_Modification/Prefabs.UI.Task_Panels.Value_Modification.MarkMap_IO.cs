using System.Collections.Generic;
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
}
