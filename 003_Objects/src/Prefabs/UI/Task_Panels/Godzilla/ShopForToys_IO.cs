/*
 * Runs a drag-and-drop shopping panel. On Awake, each shelf toy gets a random type, and two of
 * those types are placed on the two-slot shopping list. PickUpToy records which shelf index is
 * held. DropToy then calls CheckToBuyToy, which buys list slots strictly in order: slot 0 first,
 * then slot 1. A purchase snaps the toy back to its start, plays a poof, hides the slot, and
 * completes the task on the second purchase. In manual control, FixedUpdate sets updatedValue from
 * the two bought flags and, for gamepad play, grabs a toy matching an unbought slot. OnEnable and
 * OnDisable register and drop this panel's IOID with TaskManager.
 */
using System;
using DG.Tweening;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine.UI;
using Random = System.Random;

namespace Prefabs.UI.Task_Panels.Godzilla
{
	public class ShopForToys_IO : DraggableTaskPanel, GamepadCursor.IGamepadCursor, GamepadCursor.IGamepadCursorUpdate
	{
		[Header("References")]
		[SerializeField] private ToyBox[] toysOnShelf;
		/// <summary>
		/// Only indices 0 and 1 are read: slot 0 is the first toy to buy and slot 1 the second.
		/// </summary>
		[SerializeField] private ToyBox[] toysOnList;
		/// <summary>
		/// Indexed by the numeric ToyType value, with index 0 used for None, so it needs at least
		/// seven entries.
		/// </summary>
		[SerializeField] private Sprite[] toySprites;
		[SerializeField] private GameObject poofPrefab;

		[Header("Audio")]
		[SerializeField] private AudioClip poofNoise;
		[SerializeField] private AudioClip[] pickupSounds;

		/// <summary>
		/// Anchored start position of each shelf toy, indexed like toysOnShelf; a bought toy is
		/// snapped back to its own entry.
		/// </summary>
		private Vector2[] toyBoxStartPos;
		private ToyType firstChosenToy;
		private bool firstToyBought;
		private ToyType secondChosenToy;
		private bool secondToyBought;

		private DraggableItem drag;
		/// <summary>
		/// Index into toysOnShelf of the toy being dragged; it keeps its previous value when the
		/// picked object is not a shelf image.
		/// </summary>
		private int heldToyIndex;
		/// <summary>
		/// Buy zone used by PickUpToy and CheckToBuyToy: anchored x at least 230 and y between -380
		/// and 380. For example, (300, 0) is inside, and (300, 400) is not.
		/// </summary>
		private const float TOY_BOX_BUY_X_POSITIVE = 230f;
		private const float TOY_BOX_BUY_X_NEGATIVE = -540f;
		private const float TOY_BOX_BUY_Y_POSITIVE = 380f;
		private const float TOY_BOX_BUY_Y_NEGATIVE = -380f;

		[Serializable]
		private struct ToyBox
		{
			/// <summary>
			/// Not serialized; it is assigned in GenerateToyBoxesOnShelf.
			/// </summary>
			[NonSerialized] public ToyType type;
			public Image image;
		}

		/// <summary>
		/// Stored as a byte; values 0 to 6 double as toySprites indices, and Random.Range(1, 7)
		/// yields only the six non-None values.
		/// </summary>
		private enum ToyType : byte
		{
			None, Rodan, Godzilla, Mothra, Destoroyah, KingGhidorah, Mugal
		}

		protected override void Awake()
		{
			base.Awake();

			drag = new DraggableItem(this, null, 0.8f);

			// Types are rolled once per Awake, so disabling and re-enabling the panel keeps the
			// same shelf and list.
			GenerateToyBoxesOnShelf();
		}

		protected override void OnEnable()
		{
			// Clears any held toy so that a drop left over from an earlier session is ignored by
			// DropToy.
			drag.CurRectTransform = null;

			// Start positions are re-captured on every enable, so they reflect the layout at that
			// moment.
			toyBoxStartPos = new Vector2[toysOnShelf.Length];
			for (int i = 0; i < toysOnShelf.Length; i++)
				toyBoxStartPos[i] = toysOnShelf[i].image.rectTransform.anchoredPosition;

			base.OnEnable();

			TaskManager.Instance.SendRegisterIO(IOID);
		}

		private void OnDisable()
		{
			TaskManager.Instance.SendDropIO(IOID);
		}

		private void Update()
		{
			// Clears updatedValue every frame; it is non-null only when the manual-control branch
			// of FixedUpdate has just set it.
			if (isEnabled)
				updatedValue = null;
		}

		private void FixedUpdate()
		{
			// Three states choose the string: both bought, none bought, or exactly one bought;
			// value then picks one of two strings in each state.
			if (TaskManager.Instance.taskHandlingMode == TaskHandlingMode.ManualControl && isEnabled)
			{
				//Update changed value
				if (firstToyBought && secondToyBought)
					updatedValue = (bool) value ? "+00000000" : "−00000";
				else if (!firstToyBought && !secondToyBought)
					updatedValue = (bool) value ? "−11111111" : "+11111";
				else
					updatedValue = (bool) value ? "−00000000" : "+00001";

				if (updatedValue == null && tutorialGlow.isFixed)
					tutorialGlow.isFixed = false;

				// When the gamepad cursor is not in control, the panel picks up a toy itself.
				if (!(bool) gamepadCursor.Control && updatedValue != null && gamepadTaskPanelNavigator != null)
				{
					// Null means VR, no shelf toy matches an unbought slot, or the backward branch
					// already picked one up; control then goes back to the cursor.
					Image image = GamepadGrabNextToyBox();
					// ReferenceEquals tests for a true null, bypassing UnityEngine.Object's
					// overloaded equality.
					if (!ReferenceEquals(image, null))
						PickUpToy(gamepadTaskPanelNavigator.IsBackward
									  ? image.gameObject
									  : gamepadTaskPanelNavigator.Current.gameObject);
					else
					{
						gamepadCursor.ToggleControl(true, true);
					}
				}
			}
			else if (gamepadCursor != null)
				gamepadCursor.ToggleControl(true, true);
		}

		private void GenerateToyBoxesOnShelf()
		{
			for (int i = 0; i < toysOnShelf.Length; i++)
			{
				//Spawn toy and keep track of them
				toysOnShelf[i].type = (ToyType) UnityEngine.Random.Range(1, 7);
				// The sprite index is the enum value itself; for example, type 3 uses
				// toySprites[3].
				toysOnShelf[i].image.sprite = toySprites[(int) toysOnShelf[i].type];

				//Make text number regions raycastable so the toys can't be poked
				foreach (Image numberImages in toysOnShelf[i].image.transform.Find("Text Regions").GetComponentsInChildren<Image>())
				{
				  numberImages.raycastTarget = true;
				}
			}

			//Pick the toys on the list from the toys on the shelf
			firstChosenToy = toysOnShelf[UnityEngine.Random.Range(0, toysOnShelf.Length)].type;
			// Shelf entries whose type differs from the first chosen toy.
			ToyBox[] otherToys = Array.FindAll(toysOnShelf, t => t.type != firstChosenToy);
			// If every shelf toy has the same type, the list ends up with that type in both slots.
			secondChosenToy = otherToys.Length > 0 ? otherToys[UnityEngine.Random.Range(0, otherToys.Length)].type : firstChosenToy;
			// The assignment inside the argument stores the type on the list slot and also passes
			// it for the sprite lookup.
			toysOnList[0].image.sprite = GetToyBoxSprite(toysOnList[0].type = firstChosenToy);
			toysOnList[1].image.sprite = GetToyBoxSprite(toysOnList[1].type = secondChosenToy);
		}

		/// <summary>
		/// Gives the same index as casting the type; None and any value outside 1 to 6 fall back to
		/// toySprites[0].
		/// </summary>
		private Sprite GetToyBoxSprite(ToyType type)
		{
			switch (type)
			{
				case ToyType.Rodan:
					return toySprites[1];
				case ToyType.Godzilla:
					return toySprites[2];
				case ToyType.Mothra:
					return toySprites[3];
				case ToyType.Destoroyah:
					return toySprites[4];
				case ToyType.KingGhidorah:
					return toySprites[5];
				case ToyType.Mugal:
					return toySprites[6];
			}

			return toySprites[0];
		}

		/// <summary>
		/// The bought toy vanishes from the list in a poof: the poof spawns over the list slot of
		/// that toy type, with its noise.
		/// </summary>
		private void Poof(int toyType)
		{
			// Only the first list slot of that type gets the effect; the noise still plays when no
			// slot matches.
			foreach (ToyBox slot in toysOnList)
			{
				if ((int) slot.type != toyType)
					continue;
				if (poofPrefab != null)
					Instantiate(poofPrefab, slot.image.transform.position, Quaternion.identity, slot.image.transform.parent);
				break;
			}
			if (poofNoise != null)
				audioSource.PlayOneShot(poofNoise);
		}

		public void PickUpToy(GameObject toy)
		{
			// The given object must have a RectTransform, because it becomes the dragged
			// transform.
			drag.CurRectTransform = toy.GetComponent<RectTransform>();

			Vector2 pos = toy.GetComponent<RectTransform>().anchoredPosition;

			// get the toy we're picking up
			for (int i = 0; i < toysOnShelf.Length; i++)
			{
				// Matches by GameObject identity against each shelf image.
				if (drag.CurRectTransform.gameObject == toysOnShelf[i].image.gameObject)
				{
					heldToyIndex = i;
					break;
				}
			}

			// A pickup that starts inside the buy zone re-points the unbought slot to the held
			// toy's type, so that toy will match on drop.
			if (!firstToyBought)
			{
				if (pos.x >= TOY_BOX_BUY_X_POSITIVE && pos.y <= TOY_BOX_BUY_Y_POSITIVE && pos.y >= TOY_BOX_BUY_Y_NEGATIVE)
				{
					firstChosenToy = toysOnShelf[heldToyIndex].type;
					toysOnList[0].image.sprite = GetToyBoxSprite(toysOnList[0].type = firstChosenToy);
				}
			}

			//If you already have a toy box
			if (firstToyBought && !secondToyBought)
			{
				// Same re-pointing for slot 1, done only after slot 0 is bought.
				if (pos.x >= TOY_BOX_BUY_X_POSITIVE && pos.y <= TOY_BOX_BUY_Y_POSITIVE && pos.y >= TOY_BOX_BUY_Y_NEGATIVE)
				{
					secondChosenToy = toysOnShelf[heldToyIndex].type;
					toysOnList[1].image.sprite = GetToyBoxSprite(toysOnList[1].type = secondChosenToy);
				}
			}
		}

		public void DropToy()
		{
			// Does nothing when no toy is held.
			if (drag.CurRectTransform != null)
				CheckToBuyToy();
		}

		public void CheckToBuyToy()
		{
			if (drag.CurRectTransform == null)
			{
				return;
			}

			Vector2 pos = drag.CurRectTransform.anchoredPosition;

			// find the toy box of the type we're holding if possible
			int toyBoxIndex = -1;
			// The first list slot whose type equals the held toy's type, or -1 if there is none.
			for (var i = 0; i < toysOnList.Length; i++)
			{
				if (toysOnList[i].type == toysOnShelf[heldToyIndex].type)
				{
					toyBoxIndex = i;
					break;
				}
			}

			// Before the first purchase only slot 0 can be bought, and afterwards only slot 1.
			if (!firstToyBought)
			{
				if (pos.x >= TOY_BOX_BUY_X_POSITIVE && pos.y <= TOY_BOX_BUY_Y_POSITIVE && pos.y >= TOY_BOX_BUY_Y_NEGATIVE)
				{
					if (toyBoxIndex == 0)
					{
						// Returns the toy to its recorded start position so it reappears on the
						// shelf.
						drag.CurRectTransform.anchoredPosition = toyBoxStartPos[heldToyIndex];
						Poof((int) toysOnShelf[heldToyIndex].type);
						// Hiding the list slot is how a purchase shows on the list.
						toysOnList[0].image.gameObject.SetActive(false);
						firstToyBought = true;
					}
				}
			}
			else
			{
				if (pos.x >= TOY_BOX_BUY_X_POSITIVE && pos.y <= TOY_BOX_BUY_Y_POSITIVE && pos.y >= TOY_BOX_BUY_Y_NEGATIVE)
				{
					if (toyBoxIndex == 1)
					{
						drag.CurRectTransform.anchoredPosition = toyBoxStartPos[heldToyIndex];
						Poof((int) toysOnShelf[heldToyIndex].type);
						toysOnList[1].image.gameObject.SetActive(false);
						secondToyBought = true;
						// Both toys on the list bought: the chore is done.
						CompleteTask();
					}
				}
			}

			// Reached by every drop after the null check, whether or not it bought anything.
			drag.Drop();
		}

		public void OnGamepadConnected() { }

		public void OnGamepadUpdate()
		{
			// Acts only while value is true, the cursor is not pinching, and at least one toy is
			// bought.
			if ((bool) value && !gamepadCursor.IsPinching && (firstToyBought || secondToyBought))
			{
				PickUpNextToyBox();
			}
		}

		public void OnGamepadDisconnected(bool closingPanel)
		{
			// When the panel is not closing, control is handed back to the gamepad cursor.
			if (!closingPanel)
				gamepadCursor.ToggleControl(true, true);
		}

		private void PickUpNextToyBox()
		{
			// Only after the first purchase: the method looks for images whose anchored position
			// equals the second slot's and moves the cursor onto them.
			if (firstToyBought && !secondToyBought)
			{
				RectTransform t = toysOnList[1].image.transform as RectTransform;

				// Scans every Image under the root; if several match, the cursor ends on the last
				// one.
				Image[] images = transform.root.GetComponentsInChildren<Image>();
				for (int i = 0; i < images.Length; i++)
				{
					RectTransform rt = images[i].rectTransform;

					if (rt.anchoredPosition == t.anchoredPosition)
					{
						gamepadCursor.ToggleControl(false, false);
						gamepadCursor.SetCursorPosition(rt.position + new Vector3(0f, 0f));
						gamepadCursor.ToggleControl(false, true);
					}
				}
			}
		}

		private Image GamepadGrabNextToyBox()
		{
			// In VR the gamepad never grabs, so FixedUpdate returns control to the cursor.
			if (Globals.IN_VR)
				return null;

			//Grab the first toy box available in the correct toy type
			ToyBox[] filteredNotBoughtToyBoxes = Array.FindAll(toysOnShelf,
															   t => (!firstToyBought && toysOnList[0].type == t.type)
																	|| (!secondToyBought && toysOnList[1].type == t.type));
			// No shelf toy matches an unbought slot.
			if (filteredNotBoughtToyBoxes.Length == 0)
				return null;

			// Backward navigation considers only shelf toys that are active.
			if (gamepadTaskPanelNavigator.IsBackward)
			{
				ToyBox[] filteredNotBoughtSpawnedToyBoxes = Array.FindAll(filteredNotBoughtToyBoxes, box => box.image.gameObject.activeSelf);
				if (filteredNotBoughtSpawnedToyBoxes.Length == 0) //Pick up unspawned toy
				{
					// None are active: a random matching toy is picked up directly, and null is
					// returned so that FixedUpdate does not pick up a second time.
					ToyBox unspawnedBox = filteredNotBoughtToyBoxes[UnityEngine.Random.Range(0, filteredNotBoughtToyBoxes.Length)];
					PickUpToy(unspawnedBox.image.gameObject);

					gamepadCursor.ToggleControl(true, true);

					// The cursor moves to the first shelf toy of that type, but only if it is
					// active.
					Image firstUnspawnedImage = Array.Find(toysOnShelf, t => t.type == unspawnedBox.type).image;
					if (firstUnspawnedImage.gameObject.activeSelf)
						gamepadCursor.SetCursorPosition(firstUnspawnedImage.transform.position + new Vector3(0.0f, 0f, 0f));

					gamepadCursor.ToggleControl(false, false);

					return null;
				}

				// The first shelf toy of the first active match's type.
				return Array.Find(toysOnShelf, t => t.type == filteredNotBoughtSpawnedToyBoxes[0].type).image;
			}

			// Array.Find keeps shelf order, so this returns the image of the first shelf toy
			// matching an unbought slot.
			return Array.Find(toysOnShelf, t => t.type == filteredNotBoughtToyBoxes[0].type).image;
		}
	}
}
