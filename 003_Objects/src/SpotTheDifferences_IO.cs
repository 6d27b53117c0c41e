/*
 * Runs a spot-the-difference panel. On enable, every detail pair is hidden, then SetupDifferences
 * shows chosen left and right detail images, with the indices that count as differences taken from
 * the details list of DiffState entries. Each mouse click measures the pointer's distance to both
 * images of every listed difference, marks the ones within marginInputDistance as spotted, and
 * closes the minigame once all are spotted. OnDestruction recolors the pictures and closes the
 * panel if it is not yet complete.
 */
using System;
using System.Collections.Generic;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public partial class SpotTheDifferences_IO : TaskPanel, IDestructableTask
{
	#region Variables

	[Separator("Refs", true)]
	[SerializeField] private Image background;
	[SerializeField] private Image[] mainImages;
	[SerializeField] private DetailsPair[] allDetails;
	[Space(20)]
	[SerializeField] private RectTransform mainCanvas;
	[SerializeField] private GamepadCursor gamepadCursor;
	[Space(20)]
	[SerializeField] private AudioClip[] sfx;

	[Separator("Tweakables", true)]
	[Tooltip("If truue, we will generate differences using the right details before. And then the left details (the number of total details is clamped according to the number of DetailsPair)")]
	[SerializeField] private bool generateRightDiffsFirst;
	[Space(20)]
	[Tooltip("Number of possible differences for the picture on the left. Min (inclusive) and Max (exclusive)")]
	[SerializeField, MinMaxRange(0f, 20f)] private MinMaxRangeInt leftPossibleDiff;
	[Tooltip("Number of possible differences for the picture on the right. Min (inclusive) and Max (exclusive)")]
	[SerializeField, MinMaxRange(0f, 20f)] private MinMaxRangeInt rightPossibleDiff;
	/// <summary>
	/// marginInputDistance is compared with GetDistanceFrom, so it is in the canvas's world units
	/// (screen pixels for an overlay canvas).
	/// </summary>
	[Space(20)]
	[Tooltip("Security Distance to check if the user has clicked/spotted the detail/difference")]
	[SerializeField] private float marginInputDistance;
	[Header("Inside Task")]
	[SerializeField] private bool useInsideTaskLogic;
	[SerializeField] private Color backgroundDarkColor;
	[SerializeField] private Color detailDarkColor;

	private bool      isComplete;
	/// <summary>
	/// Found once in Awake; its render mode picks the camera used for every click and cursor
	/// conversion.
	/// </summary>
	private Canvas   canvas;
	//- Difference settings test
	private List<DiffState> details = new();

	#endregion

	#region Monobehaviour

	public void OnDestruction(bool _isDark)
	{
		//- Set the right colors
		background.color = _isDark ? backgroundDarkColor : Color.white;
		foreach (var image in mainImages)
		{
			image.color = _isDark ? backgroundDarkColor : Color.white;
		}

		//- Destroy panel
		if(!isComplete)
		{
			// The panel closes only while the task is incomplete.
			OnClosePanel();
		}
	}

	protected override void Awake()
	{
		base.Awake();
		canvas = FindAnyObjectByType<Canvas>();
	}

	protected override void OnEnable()
	{
		// Inside this branch the flag is true, so every ternary picks the dark colors.
		if(useInsideTaskLogic)
		{
			//- Setup colors
			background.color  = useInsideTaskLogic ? backgroundDarkColor : Color.white;
			foreach (var image in mainImages)
			{
				image.color = useInsideTaskLogic ? backgroundDarkColor : Color.white;
			}
			foreach (var d in allDetails)
			{
				d.ImageLeftDetail.color = useInsideTaskLogic ? detailDarkColor : Color.white;
				d.ImageRightDetail.color = useInsideTaskLogic ? detailDarkColor : Color.white;
			}
		}

		//- Setup the Difference incremental logic
		for (var i = 0; i < allDetails.Length; i++)
		{
			// Hiding every pair first clears images left active by an earlier enable before new
			// ones are chosen.
			allDetails[i].InitDetails();
		}
		SetupDifferences();

		//- Set all RectTransform using the proper Canvas reference
		StartCoroutine(CO_WaitForFrameEnd());
	}
	/// <summary>
	/// Do stuff to leave panel
	/// </summary>
	private void OnDisable()
	{
		SoundManagerIngame.Get().StopAmbience();
		// Also cancels any click sound coroutines still pending.
		StopAllCoroutines();
	}

	#endregion

	#region Behaviour

	/// <summary>
	/// The left and right ranges have an exclusive end, so the larger end bounds how many
	/// differences can be needed.
	/// </summary>
	private void SetupDifferences()
	{
		//- Amount of differnt diff info needed
		var maxDiffCount = Mathf.Max(leftPossibleDiff.RangeEnd, rightPossibleDiff.RangeEnd);

		if(!generateRightDiffsFirst)
		{
			//- We will add additional details to handle more possible differences
			IncreaseSizeDiffDetails(maxDiffCount);

			//- DIFF LOGIC
			//	> Iterate all - [Im Stupid I know]
			for (var i = 0; i < details.Count; i++)
			{
				// Compares each entry with every entry, so every listed index gets both its left
				// and right image shown, and the work grows with the square of the list size.
				foreach (var diff in details)
				{
					if(diff.Index == details[i].Index)
					{
						allDetails[diff.Index].Show(true);
						allDetails[diff.Index].Show(false);
					}
				}
			}
		}
		else
		{
			//- DETAILS WITH DIFF
			List<int> indexToIgnoreLeft = new();
			//	> Iterate all Diff & enable Details [Just setting them active]
			for (var i = 0; i < details.Count; i++)
			{
				//- Save the index we have picked (to not pick them later)
				indexToIgnoreLeft.Add(details[i].Index);

				allDetails[details[i].Index].Show(true);
			}

			//- DETAILS WITHOUT DIFF
			var    amountOfRandomCommonDetailsLeft   = Random.Range(leftPossibleDiff.RangeStart, leftPossibleDiff.RangeEnd);
			// The cap leaves enough unused indices for the rejection loop below to finish; e.g. 10
			// pairs with 3 already taken allow at most 7 extras.
			amountOfRandomCommonDetailsLeft = Mathf.Min(amountOfRandomCommonDetailsLeft, allDetails.Length - indexToIgnoreLeft.Count);
			int counterLeft                        = 0;
			while (counterLeft < amountOfRandomCommonDetailsLeft)
			{
				// Draws again until it hits an index not yet shown on this side, so no image is
				// enabled twice.
				var randomIndex = Random.Range(0, allDetails.Length);

				//- Index already in Diff
				if(indexToIgnoreLeft.Contains(randomIndex))
					continue;

				indexToIgnoreLeft.Add(randomIndex);

				allDetails[randomIndex].Show(true);

				counterLeft++;
			}

			//- Save in Data the right amount of Diff
			var max = Mathf.Min(indexToIgnoreLeft.Count, leftPossibleDiff.RangeEnd);
			// Never asks for more than the left range end, even when more left images are shown.
			IncreaseSizeDiffDetails(max);

			//- DIFF DETAILS
			List<int> indexToIgnoreRight = new();
			// The right-side ignore list starts again from the difference indices alone, so a pair
			// picked as a common left detail can also show on the right.
			for (var i = 0; i < details.Count; i++)
			{
				//- Save the index we have picked (to not pick them later)
				indexToIgnoreRight.Add(details[i].Index);

				allDetails[details[i].Index].Show(false);
			}
			//- DETAILS WITHOUT DIFF
			var amountOfRandomCommonDetailsRight = Random.Range(rightPossibleDiff.RangeStart, rightPossibleDiff.RangeEnd);
			amountOfRandomCommonDetailsRight = Mathf.Min(amountOfRandomCommonDetailsRight, allDetails.Length - indexToIgnoreRight.Count);
			int counterRight                      = 0;
			while (counterRight < amountOfRandomCommonDetailsRight)
			{
				var randomIndex = Random.Range(0, allDetails.Length);

				//- Index already in Diff
				if(indexToIgnoreRight.Contains(randomIndex))
					continue;

				indexToIgnoreRight.Add(randomIndex);

				allDetails[randomIndex].Show(false);

				counterRight++;
			}
		}
	}

	private void Update()
	{
		if(Input.GetMouseButtonDown(0))
		{
			// The click sound plays on every press, whether or not something is found.
			StartCoroutine(CO_PlaySfxFor(sfx[0], MixerLayerTypes.UISfx));

			//- We click but did not find anything
			if(details != null && details.Count > 0)
			{
				// Walks the list backwards; each difference is tested against both of its images,
				// and a hit on either side counts.
				for (var i = details.Count - 1; i >= 0; i--)
				{
					var diff        = details[i];
					var detailPairs = GetDetail(diff);
					var distLeft    = GetDistanceFrom(detailPairs.TransformLeftDetail, Input.mousePosition);
					var distRight   = GetDistanceFrom(detailPairs.TransformRightDetail, Input.mousePosition);

					if(distLeft < marginInputDistance || distRight < marginInputDistance)
					{
						CheckGoalCondition(diff.Index);
					}
				}
			}
		}

		if(gamepadCursor.movementMode == GamepadCursor.CursorMovementMode.InputAbsolute)
		{
			Vector2 localPos;
			// A null camera is what Unity expects for an overlay canvas; other modes use the
			// canvas camera.
			RectTransformUtility.ScreenPointToLocalPointInRectangle(mainCanvas, Input.mousePosition, canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera, out localPos);
			gamepadCursor.cursorRect.localPosition = localPos;
		}
	}

	/// <summary>
	/// Marks every entry with this index and plays the found sound for each one, then checks the
	/// whole list.
	/// </summary>
	private void CheckGoalCondition(int _detailFoundIndex)
	{
		//- Try to find the clicked detail in the Diffs
		foreach (var diff in details)
		{
			if(diff.Index == _detailFoundIndex)
			{
				diff.Spot();

				//- disable both detail (pair) images
				var currentDetail = GetDetail(in diff);
				currentDetail.Spot();

				StartCoroutine(CO_PlaySfxFor(sfx[1], MixerLayerTypes.UISfx));
			}
		}

		//- All details have been spotted
		var hasNoMoreDiff = details.TrueForAll(_diff => _diff.IsSpotted);
		if(hasNoMoreDiff)
		{
			CloseMiniGame();
		}
	}

	private DetailsPair GetDetail(in DiffState _diff)
	{
		return allDetails[_diff.Index];
	}

	/// <summary>
	/// Will give the distance from a pos to a Rect Transform
	/// </summary>
	/// <param name="_rectTransform"></param>
	/// <param name="_screenPosition"></param>
	/// <returns>Distance X</returns>
	private float GetDistanceFrom(RectTransform _rectTransform, in Vector2 _screenPosition)
	{
		// In overlay mode a screen point and a world position share pixel units, so no conversion
		// is needed.
		var pointA    = _rectTransform.position;
		Vector3 point = _screenPosition;

		if(canvas.renderMode != RenderMode.ScreenSpaceOverlay)                               // if we are not in overlay mode
		{
			var cameraToUse = null as Camera;
			// A world-space canvas keeps the null camera here.
			if(canvas.renderMode == RenderMode.ScreenSpaceCamera)                                 // we are in screen space camera mode
			{
				cameraToUse = canvas.worldCamera;
			}

			RectTransformUtility.ScreenPointToWorldPointInRectangle(_rectTransform, point, cameraToUse, out point);
		}

		// Converting to Vector2 drops z, so only the distance in the plane is measured.
		return Vector2.Distance(pointA, point);
	}

	public void PlaySound()
	{
		SoundManagerIngame.Get().PlayRandomSFX(sfx);
	}

	#endregion

	#region Data

	/// <summary>
	/// Couples the left and right TaskSpotDetail of one spot, so showing, hiding and spotting go
	/// through one index in allDetails.
	/// </summary>
	[Serializable]
	private class DetailsPair
	{
		[Header("Refs")]
		[SerializeField] private TaskSpotDetail leftDetail;
		[Space]
		[SerializeField] private TaskSpotDetail rightDetail;

		public RectTransform TransformLeftDetail  => leftDetail.GetRectTransform();
		public RectTransform TransformRightDetail => rightDetail.GetRectTransform();
		public Image         ImageLeftDetail      => leftDetail.GetImage();
		public Image         ImageRightDetail     => rightDetail.GetImage();

		public void InitDetails()
		{
			Hide();
		}

		public void Hide()
		{
			ImageLeftDetail.gameObject.SetActive(false);
			ImageRightDetail.gameObject.SetActive(false);
		}

		public void Show(bool _leftDetail)
		{
			var image = _leftDetail ? ImageLeftDetail : ImageRightDetail;
			image.gameObject.SetActive(true);
		}

		/// <summary>
		/// The optional handler is passed to both sides; CheckGoalCondition calls this without one.
		/// </summary>
		public void Spot(MonoBehaviour _coroutineHandler = null)
		{
			leftDetail.Spot(_coroutineHandler);
			rightDetail.Spot(_coroutineHandler);
		}
	}

	/// <summary>
	/// Holds one difference as an allDetails index plus its spotted flag; the flag only moves from
	/// false to true.
	/// </summary>
	[Serializable]
	private class DiffState
	{
		[SerializeField] private int  index;
		[SerializeField] private bool isSpotted;

		public int  Index     => index;
		public bool IsSpotted => isSpotted;

		public DiffState(int _index, bool _isSpotted)
		{
			index     = _index;
			isSpotted = _isSpotted;
		}

		public void Spot()
		{
			isSpotted = true;
		}
	}

	#endregion
}
