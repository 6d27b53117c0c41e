using System.Collections;
using Prefabs.UI.Task_Panels.Common;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels
{
	/// <summary>
	/// Task panel for the genome sequencer. Unity calls Awake once per instance and OnEnable every
	/// time the object is enabled, so state that must reset on each opening belongs in OnEnable.
	/// </summary>
	public class GenomeSequencer_IO : TaskPanel
	{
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

		[SerializeField]
		private TextMeshProUGUI genomeText;

		private float posX;

		private bool slidingDoor;

		private RectTransform dragItemRct;

		[SerializeField]
		private GameObject door;

		/// <summary>
		/// Arrays are filled in the Inspector. Any index read from them must stay below the length
		/// set there.
		/// </summary>
		[SerializeField]
		private AudioClip[] sfx;

		[SerializeField]
		private GameObject lockedLED;

		[SerializeField]
		private GameObject unlockedLED;

		[SerializeField]
		private Sprite[] ledSprites;

		[SerializeField]
		private RectTransform frontPanel;

		private Image lockedLEDImage;

		private Image unlockedLEDImage;

		private float homePosX;

		private bool isDoorClosed;

		private float startTime;

		private float timeRemaining;

		private bool processStarted;

		private float timeToSequence;

		private bool sequenceComplete;

		private string acgt;

		/// <summary>Seconds the sequencing takes unless OverrideTime sets another.</summary>
		private const float DEFAULT_SEQUENCE_TIME = 10f;

		[SerializeField]
		private GamepadTaskHelper gamepadTaskHelper;

		[SerializeField]
		private RectTransform gamepadDoor;

		protected override void Awake()
		{
			base.Awake();
			lockedLEDImage = lockedLED.GetComponent<Image>();
			unlockedLEDImage = unlockedLED.GetComponent<Image>();
			// The door opens where the prefab puts it; the guide marks where it closes.
			homePosX = door.GetComponent<RectTransform>().anchoredPosition.x;
			acgt = "ACGT";
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			ResetIO();
			if (gamepadTaskHelper != null)
				gamepadTaskHelper.OnOpen();
		}

		public void ResetIO()
		{
			StopAllCoroutines();
			RectTransform doorRect = door.GetComponent<RectTransform>();
			doorRect.anchoredPosition = new Vector2(homePosX, doorRect.anchoredPosition.y);
			slidingDoor = false;
			dragItemRct = null;
			isDoorClosed = false;
			processStarted = false;
			sequenceComplete = false;
			timeToSequence = timeToSequence > 0f ? timeToSequence : DEFAULT_SEQUENCE_TIME;
			timeRemaining = timeToSequence;
			text.text = "Close the door";
			genomeText.text = "";
			LockDoor(false);
		}

		private void Update()
		{
			if (slidingDoor && dragItemRct != null)
				dragItemRct.anchoredPosition = new Vector2(ClampedSlide(Input.mousePosition), dragItemRct.anchoredPosition.y);

			if (!processStarted || sequenceComplete)
				return;

			timeRemaining = Mathf.Max(0f, timeToSequence - (Time.time - startTime));
			text.text = "Sequencing: " + Mathf.CeilToInt(timeRemaining) + "s";
			if (timeRemaining <= 0f)
				HandleTask();
		}

		/// <summary>
		/// The pointer's x in the frame, kept between the door's open place and the guide (within
		/// the padding of each).
		/// </summary>
		private float ClampedSlide(Vector3 pos)
		{
			RectTransformUtility.ScreenPointToLocalPointInRectangle(mainFrame, pos, canvas != null && canvas.renderMode != RenderMode.ScreenSpaceOverlay ? canvas.worldCamera : null, out Vector2 local);
			float min = Mathf.Min(homePosX, doorGuide.anchoredPosition.x);
			float max = Mathf.Max(homePosX, doorGuide.anchoredPosition.x);
			return Mathf.Clamp(local.x, min, max);
		}

		/// <summary>
		/// Unity calls FixedUpdate on the fixed timestep, independent of frame rate, so its call
		/// count per frame can be zero or more.
		/// </summary>
		private void FixedUpdate()
		{
			if (!processStarted)
				isDoorClosed = !slidingDoor && DoorCloseCheck();
		}

		private bool DoorCloseCheck()
		{
			return Mathf.Abs(door.GetComponent<RectTransform>().anchoredPosition.x - doorGuide.anchoredPosition.x) <= padding;
		}

		public void SlideDoor(GameObject item)
		{
			// The locked door (while sequencing) does not move.
			if (processStarted)
				return;
			dragItemRct = item.GetComponent<RectTransform>();
			slidingDoor = true;
			if (sfx.Length > 0)
				audioSource.PlayOneShot(sfx[0]);
		}

		public void ReleaseDoor()
		{
			slidingDoor = false;
			if (dragItemRct == null)
				return;
			// Let go near the guide, the door shuts there.
			if (DoorCloseCheck())
			{
				dragItemRct.anchoredPosition = new Vector2(doorGuide.anchoredPosition.x, dragItemRct.anchoredPosition.y);
				isDoorClosed = true;
			}
			dragItemRct = null;
		}

		/// <summary>The LEDs show whether the door is locked: the locked one lit, or the unlocked one.</summary>
		public void DoorLockStatus(bool status)
		{
			lockedLEDImage.sprite = ledSprites[status ? 1 : 0];
			unlockedLEDImage.sprite = ledSprites[status ? 0 : 1];
		}

		/// <summary>
		/// The start button: with the door closed, the door locks and the sequencing runs; with the
		/// door open it asks for the door.
		/// </summary>
		public void StartSequence()
		{
			if (processStarted || sequenceComplete)
				return;
			if (!isDoorClosed)
			{
				text.text = "Close the door";
				if (sfx.Length > 1)
					audioSource.PlayOneShot(sfx[1]);
				return;
			}
			processStarted = true;
			startTime = Time.time;
			timeRemaining = timeToSequence;
			LockDoor(true);
			StartCoroutine(GenomeSequencerText());
		}

		/// <summary>Sets how long the sequencing takes (the id names who set it, for the log).</summary>
		public void OverrideTime(float time, string id)
		{
			timeToSequence = time;
			timeRemaining = time;
			if (loggingEnabled)
				Debug.Log(id + " sets the genome sequencer's time to " + time);
		}

		public void LockDoor(bool status)
		{
			if (status)
				slidingDoor = false;
			DoorLockStatus(status);
		}

		/// <summary>
		/// Returns an IEnumerator so Unity can run it as a coroutine through StartCoroutine.
		/// </summary>
		private IEnumerator GenomeSequencerText()
		{
			// A random strand of the four bases scrolls by while the sequencing runs.
			while (processStarted && !sequenceComplete)
			{
				genomeText.text = acgt[Random.Range(0, acgt.Length)] + genomeText.text;
				if (genomeText.text.Length > 24)
					genomeText.text = genomeText.text.Substring(0, 24);
				yield return new WaitForSeconds(0.1f);
			}
		}

		/// <summary>The sequencing is done: the door unlocks and the task completes.</summary>
		public void HandleTask()
		{
			if (sequenceComplete)
				return;
			sequenceComplete = true;
			processStarted = false;
			LockDoor(false);
			text.text = "Sequence complete";
			if (sfx.Length > 2)
				audioSource.PlayOneShot(sfx[2]);
			CompleteTask();
		}
	}
}
