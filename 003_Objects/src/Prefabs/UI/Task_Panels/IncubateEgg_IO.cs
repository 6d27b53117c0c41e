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
		}

		protected override void OnEnable()
		{
		}

		/// <summary>
		/// Private here, so only this class can reset the panel. ResetIO in GenomeSequencer_IO is
		/// public and can be called from outside.
		/// </summary>
		private void ResetIO()
		{
		}

		private void Update()
		{
		}

		/// <summary>
		/// Coroutine. It has no effect unless started through StartCoroutine on an active object.
		/// </summary>
		private IEnumerator OpenTheDoor()
		{
			return null;
		}

		private void Incubate()
		{
		}

		private float ClampedSlide(Vector3 pos)
		{
			return default(float);
		}

		public void SlideDoor(GameObject item)
		{
		}

		public void ReleaseDoor(GameObject item)
		{
		}

		public void DoorLockStatus(bool status)
		{
		}

		public void HandleDoor()
		{
		}
	}
}
