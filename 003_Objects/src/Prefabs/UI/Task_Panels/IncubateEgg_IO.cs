using System.Collections;
using Prefabs.UI.Task_Panels.Common;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels
{
	/// <summary>
	/// Task panel for the egg incubator. The same Awake and OnEnable lifecycle applies.
	/// </summary>
	public class IncubateEgg_IO : TaskPanel
	{
		/// <summary>
		/// Seconds, as a float, so it can be compared directly with Unity time values.
		/// </summary>
		private const float CLOSE_DELAY = 0.5f;

		/// <summary>Seconds the egg incubates.</summary>
		private const float DEFAULT_COOK_TIME = 5f;

		[SerializeField]
		private Canvas canvas;

		[SerializeField]
		private float padding;

		[SerializeField]
		private RectTransform mainFrame;

		[SerializeField]
		private RectTransform doorGuide;

		[SerializeField]
		private TextMeshProUGUI text;

		private float posX;

		private bool slidingDoor;

		private RectTransform dragItemRct;

		[SerializeField]
		private GameObject egg;

		[SerializeField]
		private GameObject door;

		[SerializeField]
		private AudioClip[] sfx;

		[SerializeField]
		private GameObject lockedLED;

		[SerializeField]
		private GameObject unlockedLED;

		[SerializeField]
		private Sprite[] ledSprites;

		[SerializeField]
		private GamepadTaskHelper gamepadTaskHelper;

		[SerializeField]
		private RectTransform gamepadDoor;

		private Image lockedLEDImage;

		private Image unlockedLEDImage;

		private float homePosX;

		private float cookTime;

		private float cookTimeRemaining;

		private bool isIncubating;

		private bool doorClosed;

		private bool isReady;

		private bool complete;

		private bool taskFailed;

		protected override void Awake()
		{
			base.Awake();
			lockedLEDImage = lockedLED.GetComponent<Image>();
			unlockedLEDImage = unlockedLED.GetComponent<Image>();
			// The door opens where the prefab puts it; the guide marks where it closes.
			homePosX = door.GetComponent<RectTransform>().anchoredPosition.x;
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			ResetIO();
			if (gamepadTaskHelper != null)
				gamepadTaskHelper.OnOpen();
		}

		/// <summary>
		/// Private here, so only this class can reset the panel. ResetIO in GenomeSequencer_IO is
		/// public and can be called from outside.
		/// </summary>
		private void ResetIO()
		{
			StopAllCoroutines();
			RectTransform doorRect = door.GetComponent<RectTransform>();
			doorRect.anchoredPosition = new Vector2(homePosX, doorRect.anchoredPosition.y);
			slidingDoor = false;
			dragItemRct = null;
			cookTime = cookTime > 0f ? cookTime : DEFAULT_COOK_TIME;
			cookTimeRemaining = cookTime;
			isIncubating = false;
			doorClosed = false;
			isReady = false;
			complete = false;
			taskFailed = false;
			egg.SetActive(true);
			text.text = "Close the door";
			DoorLockStatus(false);
		}

		private void Update()
		{
			if (slidingDoor && dragItemRct != null)
				dragItemRct.anchoredPosition = new Vector2(ClampedSlide(Input.mousePosition), dragItemRct.anchoredPosition.y);

			if (isIncubating)
				Incubate();
		}

		/// <summary>
		/// Coroutine. It has no effect unless started through StartCoroutine on an active object.
		/// </summary>
		private IEnumerator OpenTheDoor()
		{
			// The hatched egg is shown: the door slides back open, then the task completes.
			RectTransform doorRect = door.GetComponent<RectTransform>();
			float from = doorRect.anchoredPosition.x;
			for (float t = 0f; t < CLOSE_DELAY; t += Time.deltaTime)
			{
				doorRect.anchoredPosition = new Vector2(Mathf.Lerp(from, homePosX, t / CLOSE_DELAY), doorRect.anchoredPosition.y);
				yield return null;
			}
			doorRect.anchoredPosition = new Vector2(homePosX, doorRect.anchoredPosition.y);
			doorClosed = false;
			complete = true;
			CompleteTask();
		}

		/// <summary>The incubation counts down; at its end the door unlocks and opens.</summary>
		private void Incubate()
		{
			cookTimeRemaining = Mathf.Max(0f, cookTimeRemaining - Time.deltaTime);
			text.text = "Incubating: " + Mathf.CeilToInt(cookTimeRemaining) + "s";
			if (cookTimeRemaining > 0f)
				return;
			isIncubating = false;
			isReady = true;
			text.text = "Hatched!";
			DoorLockStatus(false);
			if (sfx.Length > 2)
				audioSource.PlayOneShot(sfx[2]);
			StartCoroutine(OpenTheDoor());
		}

		/// <summary>
		/// The pointer's x in the frame, kept between the door's open place and the guide.
		/// </summary>
		private float ClampedSlide(Vector3 pos)
		{
			RectTransformUtility.ScreenPointToLocalPointInRectangle(mainFrame, pos, canvas != null && canvas.renderMode != RenderMode.ScreenSpaceOverlay ? canvas.worldCamera : null, out Vector2 local);
			float min = Mathf.Min(homePosX, doorGuide.anchoredPosition.x);
			float max = Mathf.Max(homePosX, doorGuide.anchoredPosition.x);
			return Mathf.Clamp(local.x, min, max);
		}

		public void SlideDoor(GameObject item)
		{
			// The locked door (while incubating, or once hatched) does not move.
			if (isIncubating || isReady)
				return;
			dragItemRct = item.GetComponent<RectTransform>();
			slidingDoor = true;
			if (sfx.Length > 0)
				audioSource.PlayOneShot(sfx[0]);
		}

		public void ReleaseDoor(GameObject item)
		{
			slidingDoor = false;
			if (dragItemRct == null)
				return;
			// Let go near the guide (within the padding), the door shuts there.
			doorClosed = Mathf.Abs(dragItemRct.anchoredPosition.x - doorGuide.anchoredPosition.x) <= padding;
			if (doorClosed)
				dragItemRct.anchoredPosition = new Vector2(doorGuide.anchoredPosition.x, dragItemRct.anchoredPosition.y);
			dragItemRct = null;
		}

		/// <summary>The LEDs show whether the door is locked: the locked one lit, or the unlocked one.</summary>
		public void DoorLockStatus(bool status)
		{
			lockedLEDImage.sprite = ledSprites[status ? 1 : 0];
			unlockedLEDImage.sprite = ledSprites[status ? 0 : 1];
		}

		/// <summary>
		/// The incubator's button: with the door shut on the egg, the door locks and the incubation
		/// starts; with the door open it asks for the door.
		/// </summary>
		public void HandleDoor()
		{
			if (isIncubating || isReady || complete)
				return;
			if (!doorClosed)
			{
				text.text = "Close the door";
				if (sfx.Length > 1)
					audioSource.PlayOneShot(sfx[1]);
				return;
			}
			isIncubating = true;
			cookTimeRemaining = cookTime;
			DoorLockStatus(true);
		}
	}
}
