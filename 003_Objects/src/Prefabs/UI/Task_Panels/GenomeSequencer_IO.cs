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

		[SerializeField]
		private GamepadTaskHelper gamepadTaskHelper;

		[SerializeField]
		private RectTransform gamepadDoor;

		protected override void Awake()
		{
		}

		protected override void OnEnable()
		{
		}

		public void ResetIO()
		{
		}

		private void Update()
		{
		}

		private float ClampedSlide(Vector3 pos)
		{
			return default(float);
		}

		/// <summary>
		/// Unity calls FixedUpdate on the fixed timestep, independent of frame rate, so its call
		/// count per frame can be zero or more.
		/// </summary>
		private void FixedUpdate()
		{
		}

		private bool DoorCloseCheck()
		{
			return default(bool);
		}

		public void SlideDoor(GameObject item)
		{
		}

		public void ReleaseDoor()
		{
		}

		public void DoorLockStatus(bool status)
		{
		}

		public void StartSequence()
		{
		}

		public void OverrideTime(float time, string id)
		{
		}

		public void LockDoor(bool status)
		{
		}

		/// <summary>
		/// Returns an IEnumerator so Unity can run it as a coroutine through StartCoroutine.
		/// </summary>
		private IEnumerator GenomeSequencerText()
		{
			return null;
		}

		public void HandleTask()
		{
		}
	}
}
