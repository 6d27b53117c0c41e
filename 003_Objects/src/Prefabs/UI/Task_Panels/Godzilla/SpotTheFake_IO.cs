/*
 * Shows a spot-the-fake panel whose items can be tinted dark and whose layout is restored each
 * time it is enabled. Awake records every item's anchored position. On enable, a coroutine waits
 * for the end of the frame, puts the items back, and switches the gamepad helper's children on or
 * off depending on how the highlights line up. PickCorrectItem completes the task: in VR it goes
 * through vrCybershpereDrillViewer, and otherwise it hides playerStickman and runs the completion
 * sequence with the poof sound.
 */
using System;
using System.Collections;
using DG.Tweening;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine.UI;
using Random = UnityEngine.Random;
namespace Prefabs.UI.Task_Panels.Godzilla
{
	public partial class SpotTheFake_IO : TaskPanel, IDestructableTask
	{
		/// <summary>
		/// Byte channels of the dark tints used by OnDestruction; alpha is always 255.
		/// </summary>
		private byte BACKGROUND_DARK_COLOR_RED;
		private byte BACKGROUND_DARK_COLOR_GREEN;
		private byte BACKGROUND_DARK_COLOR_BLUE;
		private byte ITEM_DARK_COLOR_RED;
		private byte ITEM_DARK_COLOR_GREEN;
		private byte ITEM_DARK_COLOR_BLUE;

		[SerializeField] private Image background;
		/// <summary>
		/// Index 0 must be the fake one, because the reset coroutine compares every other highlight
		/// against it.
		/// </summary>
		[SerializeField, Tooltip("Make the first item the fake item")] private Image[] itemHighlights;
		[SerializeField, Tooltip("Make the first item the fake item")] private Image[] items;
		[SerializeField] private GameObject poofPrefab;
		[SerializeField] private AudioClip poofSound;
		[SerializeField] private GamepadTaskHelper gamepadTaskHelper;

		/// <summary>
		/// Start anchored position of every item, not only the fake one, indexed like items.
		/// </summary>
		private Vector2[] fakeItemPositions;

		/// <summary>The destroyed (dark) city darkens the background and the items; otherwise they show their own colours.</summary>
		public void OnDestruction(bool _isDark)
		{
			// White leaves each sprite's own colours unchanged.
			background.color = _isDark ? new Color32(BACKGROUND_DARK_COLOR_RED, BACKGROUND_DARK_COLOR_GREEN, BACKGROUND_DARK_COLOR_BLUE, 255) : Color.white;
			foreach (Image item in items)
				item.color = _isDark ? new Color32(ITEM_DARK_COLOR_RED, ITEM_DARK_COLOR_GREEN, ITEM_DARK_COLOR_BLUE, 255) : Color.white;
		}

		protected override void Awake()
		{
			base.Awake();

			fakeItemPositions = new Vector2[items.Length];
			for (var i = 0; i < items.Length; i++)
			{
				fakeItemPositions[i] = items[i].rectTransform.anchoredPosition;
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			// The local coroutine below is only declared; the return ends OnEnable right after it
			// starts.
			StartCoroutine(resetCoroutine());
			return;

			IEnumerator resetCoroutine()
			{
				// The reset runs at the end of the frame in which the panel was enabled.
				yield return new WaitForEndOfFrame();

				for (int i = 0; i < items.Length; i++)
					items[i].rectTransform.anchoredPosition = fakeItemPositions[i];

				bool showKeywords = false;

				// Starts at 1 so the fake highlight is compared only with the others.
				for (int i = 1; i < itemHighlights.Length; i++)
				{
					Vector2 point = itemHighlights[0].rectTransform.anchoredPosition - itemHighlights[i].rectTransform.anchoredPosition;
					// Near-alignment on either axis counts. For example, (100, 50) against (100.4,
					// -200) differs by 0.4 on x, so the helper children are shown.
					if (Mathf.Abs(point.x) < 1f || Mathf.Abs(point.y) < 1f)
					{
						// The assignment inside the call also records the flag so the false branch
						// is skipped.
						gamepadTaskHelper.SetChildren(showKeywords = true);
						break;
					}
				}

				if (!showKeywords)
				{
					gamepadTaskHelper.SetChildren(false);
				}
			}
		}

		public void PickWrongItem()
		{ }

		public void PickCorrectItem()
		{
			if (Globals.IN_VR)
			{
				vrCybershpereDrillViewer.OnComplete();
				return;
			}

			//Hide the player off screen
			playerStickman.TaskIsCompleted();

			StartCoroutine(CompleteVisualTaskSequence(poofSound));
		}
	}
}
