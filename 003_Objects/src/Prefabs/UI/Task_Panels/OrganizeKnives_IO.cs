/*
 * A knife-sorting task in which knife k is paired with outline k. The map and the placement checks
 * in Update and OnGamepadUpdate use that index: placing a knife snaps it to the outline's position
 * plus _knivesOffset[k], hides the outline and adds the knife to _solvedKnives, and the second
 * placement completes the task. OnEnable lays the knives out, shows only outlines whose child
 * sprite matches a knife's sprite, and moves each knife onto its outline. PickUpKnife sets
 * activeKnife, selectedKnife and dragItemRct through markActive, and Update moves the dragged rect
 * to the clamped cursor. Update and OnGamepadUpdate judge placement only after PickupRandomKnife
 * has raised placementCounter to 4, while ReleasePlanetSolved judges it directly.
 */
using System;
using System.Collections.Generic;
using static GamepadCursor;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Prefabs.UI.Task_Panels;

public class OrganizeKnives_IO : TaskPanel, IGamepadCursor, IGamepadCursorUpdate
{
	/// <summary>
	/// The variant child for each knife, rolled once in Awake and kept for the panel's life.
	/// </summary>
	private int[] _knivesIndices;

	/// <summary>
	/// Cleared on every enable; its count decides between the hint dialog and completion.
	/// </summary>
	private readonly HashSet<GameObject> _solvedKnives = new HashSet<GameObject>();

	/// <summary>
	/// Knife k maps to outline k, and the map is rebuilt on each enable.
	/// </summary>
	private readonly Dictionary<GameObject, GameObject> _knviesToOutlineMap = new Dictionary<GameObject, GameObject>();

	private RectTransform[] _outlineImages;

	[SerializeField]
	private GameObject[] _knives;

	[SerializeField]
	private GameObject[] _outlines;

	[SerializeField]
	private Canvas canvas;

	[SerializeField]
	private float padding;

	[SerializeField]
	private RectTransform mainFrame;

	[SerializeField]
	private Sprite[] knifeShadowSprites;

	[SerializeField]
	private Transform _knivesParent;

	/// <summary>
	/// Indexed by knife and added to the outline position when a knife snaps.
	/// </summary>
	[SerializeField]
	private Vector2[] _knivesOffset;

	[SerializeField]
	private SfxGroup sfx;

	[SerializeField]
	private Transform knivesGetter;

	[SerializeField]
	private GamepadCursor gamepadCursor;

	private float posX;

	private float posY;

	private bool draggingKnife;

	private RectTransform dragItemRct;

	private GameObject activeTarget;

	private GameObject activeKnife;

	/// <summary>
	/// Layout positions a knife returns to when it is let go with the cursor outside its outline.
	/// </summary>
	private Vector2[] homePos;

	private Vector2[] outlineHomePos;

	/// <summary>
	/// Raised once per successful PickupRandomKnife; the placement checks wait for 4 and then zero
	/// it.
	/// </summary>
	private int placementCounter;

	private GameObject selectedKnife;

	protected override void Awake()
	{
		// Variant indices come from the first knife's children and are used for every knife, so
		// every knife needs at least as many children under child 0. GetComponentsInChildren also
		// counts the parent itself, so one less is rolled.
		Transform[] variantTransforms = _knives[0].transform.GetChild(0).GetComponentsInChildren<Transform>(includeInactive: true);
		_knivesIndices = new int[_knives.Length];
		for (int i = 0; i < _knives.Length; i++)
		{
			// Example: with three children under the first knife's child 0, the array holds 4, so
			// each roll is 0, 1 or 2.
			_knivesIndices[i] = ((variantTransforms.Length > 1) ? Random.Range(0, variantTransforms.Length - 1) : 0);
		}
	}

	protected override void OnEnable()
	{
		canvas.RefreshGamepadCursor(gamepadCursor.gamepadCursor, isActive: true);
		_solvedKnives.Clear();
		_panelContentsParent.RespectAndDoTask(delegate
		{
			// Without a network connection, the panel contents are hidden instead.
			if (GamepadHelper.IsNetworkConnected)
			{
				dragItemRct = null;
				draggingKnife = false;
				for (int i = 0; i < _knives.Length; i++)
				{
					// Only activates the chosen variant; no other variant is switched off here.
					_knives[i].transform.GetChild(0).GetChild(_knivesIndices[i]).gameObject.SetActive(value: true);
				}
				placementCounter = 0;
				homePos = new Vector2[_knives.Length];
				outlineHomePos = new Vector2[_outlines.Length];
				_outlineImages = new RectTransform[_outlines.Length];
				for (int j = 0; j < _outlines.Length; j++)
				{
					_outlineImages[j] = _outlines[j].GetComponent<RectTransform>();
				}
				_knviesToOutlineMap.Clear();
				for (int k = 0; k < _knives.Length; k++)
				{
					// Add throws on a repeated knife, and _outlines needs at least as many entries
					// as _knives.
					_knviesToOutlineMap.Add(_knives[k], _outlines[k]);
				}
				// These are fractions of the frame size: with an 800 by 910 frame, posX and posY
				// are both 0.2, so knife 6 goes to (-0.4, 0) and knife 14 to (0, -0.2); a 160-wide
				// frame puts every knife at x 0.
				posX = 160f / mainFrame.sizeDelta.x;
				posY = 182f / mainFrame.sizeDelta.y;
				for (int l = 0; l < _knives.Length; l++)
				{
					float x = ((posX == 1f) ? 0f : (((l <= 3 && l >= 0) || (l <= 8 && l >= 5)) ? ((0f - posX) * 2f) : ((!(l <= 12 && l >= 10)) ? 0f : posX)));
					float y = ((l <= 4 && l >= 0) ? posY : (((l <= 8 && l >= 5) || (l <= 12 && l >= 10)) ? 0f : ((!(l <= 18 && l >= 14)) ? (0f - posY) : (0f - posY))));
					_knives[l].GetComponent<RectTransform>().localPosition = new Vector2(x, y);
					homePos[l] = _knives[l].GetComponent<RectTransform>().localPosition;
				}
				// Every outline is hidden first, then only outlines whose child sprite equals some
				// knife's sprite come back, taking the first match for each knife.
				foreach (RectTransform outline in _outlineImages)
				{
					outline.GetChild(0).gameObject.SetActive(value: false);
				}
				for (int n = 0; n < _outlines.Length; n++)
				{
					_outlines[n].SetActive(value: false);
				}
				foreach (KeyValuePair<GameObject, GameObject> pair in _knviesToOutlineMap)
				{
					Sprite sprite = pair.Key.GetComponent<Image>().sprite;
					for (int outlineIndex = 0; outlineIndex < _outlineImages.Length; outlineIndex++)
					{
						if (!(_outlineImages[outlineIndex].GetChild(0).GetComponent<Image>().sprite != sprite))
						{
							_outlines[outlineIndex].SetActive(value: true);
							_outlineImages[outlineIndex].GetChild(0).gameObject.SetActive(value: true);
							break;
						}
					}
				}
				for (int outlineIndex = 0; outlineIndex < _outlines.Length; outlineIndex++)
				{
					outlineHomePos[outlineIndex] = _outlines[outlineIndex].GetComponent<RectTransform>().localPosition;
				}
				for (int knifeIndex = 0; knifeIndex < _knives.Length; knifeIndex++)
				{
					// Knives start on their outlines with no rotation, while homePos keeps the
					// layout position for returns.
					_knives[knifeIndex].GetComponent<RectTransform>().localPosition = _outlines[knifeIndex].GetComponent<RectTransform>().localPosition;
					_knives[knifeIndex].GetComponent<RectTransform>().rotation = Quaternion.Euler(Vector3.zero);
				}
			}
			else
			{
				_panelContentsParent.SetActive(value: false);
			}
		});
	}

	private void OnDisable()
	{
		canvas.RefreshGamepadCursor(GamepadHelper.GamepadCursorMethod, isActive: false);
	}

	private void Update()
	{
		// While dragging, the selected knife is kept upright and the drag rect follows the gamepad
		// cursor's transform, clamped to the frame.
		if (draggingKnife)
		{
			_knives[GetIndex(selectedKnife)].GetComponent<RectTransform>().eulerAngles = new Vector3(0f, 0f, 0f);
			dragItemRct.localPosition = ClampedDrag(gamepadCursor.gamepadCursor.transform.position);
		}
		// Placement is judged only once placementCounter reaches 4 with a knife selected, and the
		// counter is zeroed before the test.
		if (!(placementCounter >= 4) || !(selectedKnife != null))
		{
			return;
		}
		placementCounter = 0;
		RectTransform outline = _outlineImages[GetIndex(selectedKnife)];
		// With two knives already solved, or the cursor not inside the outline, the knife goes
		// home if the cursor is outside and otherwise stays put.
		if (_solvedKnives.Count >= 2 || !outline.CheckGamepadCursorInside())
		{
			if (outline.CheckGamepadCursorOutside())
			{
				activeKnife.GetComponent<RectTransform>().localPosition = homePos[GetIndex(activeKnife)];
			}
			return;
		}
		Vector2 outlineOffset = _knivesOffset[GetIndex(activeKnife)];
		activeKnife.GetComponent<RectTransform>().localPosition = (Vector2)outline.localPosition + outlineOffset;
		dragItemRct.localRotation = Quaternion.Euler(Vector3.zero);
		gamepadCursor.ClearSelection();
		draggingKnife = false;
		activeTarget = null;
		activeKnife = null;
		outline.GetChild(0).gameObject.SetActive(value: false);
		_outlines[GetIndex(selectedKnife)].SetActive(value: false);
		_solvedKnives.Add(selectedKnife);
		// After the first placement at least one of knives 3 and 6 is still unsolved, so the Green
		// Beam line is always said, after the line for whichever of the two was placed; the index
		// is also logged as an error.
		if (_solvedKnives.Count < 2)
		{
			Debug.LogError($"Selected knife is '{selectedKnife.name}' number '{GetIndex(selectedKnife)}' : count '{_solvedKnives.Count}'");
			bool anyUnsolved = false;
			GameObject redDotKnife = _knives[3];
			GameObject redBeamKnife = _knives[6];
			if (_solvedKnives.Contains(redDotKnife))
			{
				Main.M.Dialog.Say("I think that knive is red_dot_sight");
			}
			else
			{
				anyUnsolved = true;
			}
			if (_solvedKnives.Contains(redBeamKnife))
			{
				Main.M.Dialog.Say("I think that knive is Red Beam");
			}
			else
			{
				anyUnsolved = true;
			}
			if (anyUnsolved)
			{
				Main.M.Dialog.Say("I think that knive is Green Beam");
			}
		}
		else
		{
			// The second placement completes the task.
			CompleteTask();
		}
	}

	/// <summary>
	/// frameCorner subtracts pivot times lossy scale times rect size from the frame's world
	/// position; the offset from it is clamped to half the frame's sizeDelta on each axis and
	/// divided by the canvas x scale, so an 800-wide frame with scale 2 gives at most 200.
	/// </summary>
	private Vector2 ClampedDrag(Vector3 pos)
	{
		Vector2 halfSize = mainFrame.GetComponent<RectTransform>().sizeDelta * 0.5f;
		Vector2 frameCorner = (Vector2)mainFrame.transform.position - Vector2.Scale(Vector2.Scale(mainFrame.pivot, new Vector2(mainFrame.lossyScale.x, mainFrame.lossyScale.y)), mainFrame.GetComponent<RectTransform>().rect.size);
		Vector2 offset = (Vector2)pos - frameCorner;
		return new Vector2(Mathf.Clamp(offset.x, 0f - halfSize.x, halfSize.x), Mathf.Clamp(offset.y, 0f - halfSize.y, halfSize.y)) / canvas.transform.localScale.x;
	}

	public void PickupRandomKnife()
	{
		foreach (GameObject knife in _knives)
		{
			GameObject candidate = knife;
			// The loop ends at its first knife whenever any knife object is active, and otherwise
			// at the first solved knife it reaches.
			if (Array.Exists(_knives, (GameObject k) => k.activeSelf) || _solvedKnives.Contains(candidate))
			{
				break;
			}
			// Knives whose child sprite already equals their outline's child sprite are skipped.
			if (!(candidate.transform.GetChild(0).gameObject.GetComponent<Image>().sprite != _outlines[GetIndex(knife)].transform.GetChild(0).gameObject.GetComponent<Image>().sprite))
			{
				continue;
			}
			PickUpKnife(candidate);
			GameObject outline;
			// The knife's outline becomes the target, and the outline's child is shown.
			bool hasOutline = _knviesToOutlineMap.TryGetValue(activeKnife, out outline);
			activeTarget = outline;
			if (hasOutline)
			{
				activeTarget.transform.GetChild(0).gameObject.SetActive(value: true);
				RectTransform knifeRect = activeKnife.GetComponent<RectTransform>();
				Vector2 knifePosition = knifeRect.localPosition;
				knifePosition.x -= 50f * knifeRect.rotation.x;
				knifePosition.y += 50f * knifeRect.rotation.y;
				knifeRect.localPosition = knifePosition;
				RectTransform dragRect = activeKnife.GetComponent<RectTransform>();
				Vector2 targetPosition = activeTarget.GetComponent<RectTransform>().localPosition;
				targetPosition += _knivesOffset[GetIndex(activeKnife)];
				// Lerp at 1 returns the target, so the knife lands on the outline plus its offset
				// and the rotation-based shift before it does not remain.
				dragRect.localPosition = Vector2.Lerp(knifePosition, targetPosition, 1f);
				selectedKnife = candidate;
				// The drag rect is taken only when the mouse button was not pressed down this
				// frame.
				if (!Input.GetMouseButtonDown(0))
				{
					dragItemRct = dragRect;
				}
				placementCounter++;
				break;
			}
		}
	}

	/// <summary>The place of a knife in _knives, or of an outline in _outlines; -1 for anything else.</summary>
	private int GetIndex(GameObject item)
	{
		int index = Array.IndexOf(_knives, item);
		return index >= 0 ? index : Array.IndexOf(_outlines, item);
	}

	/// <summary>
	/// Makes the knife the one held and dragged, drawn over the others; null lets go of it.
	/// </summary>
	private void markActive(GameObject item)
	{
		// Passing null clears only activeKnife; selectedKnife and dragItemRct stay, and later
		// placement checks read them.
		activeKnife = item;
		if (item == null)
		{
			return;
		}
		selectedKnife = item;
		dragItemRct = item.GetComponent<RectTransform>();
		draggingKnife = true;
		// As the last sibling, the knife is drawn over the other knives.
		item.transform.SetAsLastSibling();
	}

	public void PickUpKnife(GameObject item)
	{
		markActive(item);
	}

	public void ReleaseKnife(GameObject item)
	{
		draggingKnife = false;
		// Releasing keeps selectedKnife, so the next placement check still judges that knife.
		markActive(null);
	}

	public void ReleasePlanetSolved(GameObject item)
	{
		// The drop target is the first outline still active in the hierarchy, not one looked up
		// from the knife, and activeKnife must be set.
		RectTransform outline = Array.Find(_outlineImages, (RectTransform rct) => rct.gameObject.activeInHierarchy);
		if (outline.CheckGamepadCursorInside())
		{
			activeKnife.GetComponent<RectTransform>().localPosition = (Vector2)outline.localPosition + _knivesOffset[GetIndex(activeKnife)];
			dragItemRct.localRotation = Quaternion.Euler(Vector3.zero);
			gamepadCursor.ClearSelection();
			draggingKnife = false;
			activeTarget = null;
			activeKnife = null;
			outline.GetChild(0).gameObject.SetActive(value: false);
			// Hides the outline belonging to selectedKnife, found by its index.
			_outlines[GetIndex(selectedKnife)].SetActive(value: false);
			_solvedKnives.Add(selectedKnife);
			if (_solvedKnives.Count < 2)
			{
				Debug.LogError($"Selected knife is '{selectedKnife.name}' number '{GetIndex(selectedKnife)}' : count '{_solvedKnives.Count}'");
				bool anyUnsolved = false;
				GameObject redDotKnife = _knives[3];
				GameObject redBeamKnife = _knives[6];
				if (_solvedKnives.Contains(redDotKnife))
				{
					Main.M.Dialog.Say("I think that knive is red_dot_sight");
				}
				else
				{
					anyUnsolved = true;
				}
				if (_solvedKnives.Contains(redBeamKnife))
				{
					Main.M.Dialog.Say("I think that knive is Red Beam");
				}
				else
				{
					anyUnsolved = true;
				}
				if (anyUnsolved)
				{
					Main.M.Dialog.Say("I think that knive is Green Beam");
				}
			}
			else
			{
				CompleteTask();
			}
		}
		else if (outline.CheckGamepadCursorOutside())
		{
			activeKnife.GetComponent<RectTransform>().localPosition = homePos[GetIndex(activeKnife)];
		}
	}

	/// <summary>The pointer is on an outline: it is the target a knife let go now is held against.</summary>
	public void SetActiveTarget(GameObject target)
	{
		activeTarget = target;
	}

	public void ReleaseActiveTarget()
	{
		activeTarget = null;
	}

	/// <summary>The gamepad's cursor comes on for the panel (OnDisable puts it off).</summary>
	public void OnGamepadConnected()
	{
		canvas.RefreshGamepadCursor(GamepadHelper.GamepadCursorMethod, isActive: true);
	}

	public void OnGamepadDisconnected(bool closingPanel)
	{
		// Hides each outline whose child sprite matches a knife's sprite; GetIndex falls back to
		// _outlines to find the outline object.
		foreach (KeyValuePair<GameObject, GameObject> pair in _knviesToOutlineMap)
		{
			Sprite sprite = pair.Key.GetComponent<Image>().sprite;
			foreach (RectTransform outline in _outlineImages)
			{
				if (!(outline.GetChild(0).GetComponent<Image>().sprite != sprite))
				{
					outline.GetChild(0).gameObject.SetActive(value: false);
					_outlines[GetIndex(outline.gameObject)].SetActive(value: false);
					break;
				}
			}
		}
	}

	public void OnGamepadUpdate()
	{
		// Same gate and placement rules as Update, with the inside test written the other way
		// round.
		if (!(placementCounter >= 4) || !(selectedKnife != null))
		{
			return;
		}
		placementCounter = 0;
		RectTransform outline = _outlineImages[GetIndex(selectedKnife)];
		if (_solvedKnives.Count < 2 && outline.CheckGamepadCursorInside())
		{
			activeKnife.GetComponent<RectTransform>().localPosition = (Vector2)outline.localPosition + _knivesOffset[GetIndex(activeKnife)];
			dragItemRct.localRotation = Quaternion.Euler(Vector3.zero);
			gamepadCursor.ClearSelection();
			draggingKnife = false;
			activeTarget = null;
			activeKnife = null;
			outline.GetChild(0).gameObject.SetActive(value: false);
			_outlines[GetIndex(selectedKnife)].SetActive(value: false);
			_solvedKnives.Add(selectedKnife);
			if (_solvedKnives.Count < 2)
			{
				Debug.LogError($"Selected knife is '{selectedKnife.name}' number '{GetIndex(selectedKnife)}' : count '{_solvedKnives.Count}'");
				bool anyUnsolved = false;
				GameObject redDotKnife = _knives[3];
				GameObject redBeamKnife = _knives[6];
				if (_solvedKnives.Contains(redDotKnife))
				{
					Main.M.Dialog.Say("I think that knive is red_dot_sight");
				}
				else
				{
					anyUnsolved = true;
				}
				if (_solvedKnives.Contains(redBeamKnife))
				{
					Main.M.Dialog.Say("I think that knive is Red Beam");
				}
				else
				{
					anyUnsolved = true;
				}
				if (anyUnsolved)
				{
					Main.M.Dialog.Say("I think that knive is Green Beam");
				}
			}
			else
			{
				CompleteTask();
			}
		}
		else if (outline.CheckGamepadCursorOutside())
		{
			activeKnife.GetComponent<RectTransform>().localPosition = homePos[GetIndex(activeKnife)];
		}
	}
}
