/*
 * Runs a shelf-stocking panel. Chip bags are dragged and dropped inside a height band that depends
 * on their type. A drop in the band sets the bag depositing, and ChipBagAnimateMechanics then
 * sinks it in FixedUpdate until it is deposited and hidden. Once every bag is deposited, the
 * completion sequence starts. OnEnable and OnDisable put every bag at (0, 100) and register or
 * drop the IO. In manual control, FixedUpdate also reports updatedValue and, for gamepad play,
 * picks bags from the animation flags. The per-bag state lives in the chipBags struct array, so it
 * must be written through chipBags[i], never through a foreach copy.
 */
using System;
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
	public class StockShelf_IO : DraggableTaskPanel, GamepadCursor.IGamepadCursor, GamepadCursor.IGamepadCursorUpdate
	{
		[Serializable]
		public enum ChipBagType : byte
		{
			/// <summary>
			/// None is 0, and 1 to 5 select both the sprite index and the drop band in
			/// CheckToStockChipBag.
			/// </summary>
			None, Yellow, Blue, Red, Brown, Green
		}

		/// <summary>
		/// A value type: foreach yields copies, so any flag change must go through the array index.
		/// </summary>
		[Serializable]
		private struct ChipBag
		{
			[NonSerialized] public ChipBagType type;
			public Image image;

			/// <summary>
			/// These animation flags are not serialized and are driven by ChipBagAnimateMechanics
			/// and CheckToStockChipBag.
			/// </summary>
			[NonSerialized] public bool isDepositing;
			[NonSerialized] public bool isPullingUp;
			[NonSerialized] public bool isDeposited;

			/// <summary>
			/// True while the bag is in an animation, either sinking or rising.
			/// </summary>
			public bool IsInteractable()
			{
				return isDepositing || isDepositing || isPullingUp;
			}

			/// <summary>
			/// Clears only the animation flags; isDeposited is left unchanged.
			/// </summary>
			public void Reset()
			{
				isDepositing = false;
				isPullingUp = false;
			}
		}

		[Header("References")]
		[SerializeField] private RectTransform chipFrontParent;
		[SerializeField] private RectTransform chipTopBehindParent;
		[SerializeField] private RectTransform chipBottomBehindParent;
		[SerializeField] private ChipBag[] chipBags;
		[SerializeField] private Sprite[] chipBagsSprites;
		[SerializeField] private EventTrigger[] chipBagTriggers;

		[Header("Audio")]
		[SerializeField] private AudioClip[] bagSounds;

		private DraggableItem drag;
		private int heldChipBagIndex;
		/// <summary>
		/// The deposit sink starts at most at y 100 and ends at or below -555; a pull-up rises to
		/// -380.32; each step moves 2 units per FixedUpdate.
		/// </summary>
		private const float CHIP_BAG_DEPOSIT_ANIMATION_START_Y = 100f;
		private const float CHIP_BAG_PULL_START_ANIMATION_Y = -555f;
		private const float CHIP_BAG_PULL_END_ANIMATION_Y = -380.32f;

		/// <summary>
		/// A bag at 100 needs 328 fixed steps, since 100 - 2k ≤ -555 first holds at k = 328.
		/// </summary>
		private const float CHIP_BAG_ANIMATION_Y_SPEED = 2f;

		protected override void Awake()
		{
			base.Awake();
			drag = new DraggableItem(this, null, 0.8f);
		}

		protected override void OnEnable()
		{
			drag.CurRectTransform = null;

			Vector2 pos;
			foreach (ChipBag chipBag in chipBags)
			{
				// Every bag is set to y 100 and read straight back, so the check below always
				// lands in the middle band and picks chipTopBehindParent.
				chipBag.image.rectTransform.anchoredPosition = new Vector2(0f, 100f);
				pos = chipBag.image.rectTransform.anchoredPosition;

				// The bands share the boundary 289, so the first branch wins there.
				if (pos.y <= 300f && pos.y >= 289f)
				{
					//BehindParentBottom
					chipBag.image.rectTransform.SetParent(chipBottomBehindParent);
				}
				else if (pos.y <= 289f && pos.y >= 2.3f)
				{
					//BehindParentTop
					chipBag.image.rectTransform.SetParent(chipTopBehindParent);
				}
				else
				{
					chipBag.image.rectTransform.SetParent(chipFrontParent);
				}
			}

			base.OnEnable();

			TaskManager.Instance.SendRegisterIO(IOID);
		}

		private void OnDisable()
		{
			TaskManager.Instance.SendDropIO(IOID);

			// Setting the position through the copy still works because image is a reference.
			foreach (ChipBag chipBag in chipBags)
				chipBag.image.rectTransform.anchoredPosition = new Vector2(0, 100);
		}

		private void Update()
		{
			// Clears updatedValue each frame; only the manual-control branch of FixedUpdate sets
			// it again.
			if (isEnabled)
				updatedValue = null;
		}

		private void FixedUpdate()
		{
			if(TaskManager.Instance.taskHandlingMode == TaskHandlingMode.ManualControl && isEnabled)
			{
				ChipBagAnimateMechanics();

				//Update changed value
				bool isDepositing = (bool) value;

				// True when at least one bag is neither deposited nor depositing.
				bool allBagsUnDeposited = false;
				foreach (var chipBag in chipBags)
				{
					if (!chipBag.isDeposited && !chipBag.isDepositing)
					{
						allBagsUnDeposited = true;
						break;
					}
				}

				// Checked only when every bag is deposited or depositing, so it is true whenever
				// the array is non-empty.
				bool allBagsDeposited = false;
				if (!allBagsUnDeposited)
				{
					foreach (var chipBag in chipBags)
					{
						if (chipBag.isDeposited || chipBag.isDepositing)
						{
							allBagsDeposited = true;
							break;
						}
					}
				}

				// Four combinations of value and deposit state choose the string; with no bags,
				// none applies and the value stays null.
				if (isDepositing && allBagsUnDeposited)
					updatedValue = "+0000000";
				else if (isDepositing && allBagsDeposited)
					updatedValue = "−0000000";
				else if (!isDepositing && allBagsUnDeposited) updatedValue = "−0";
				else if (!isDepositing && allBagsDeposited) updatedValue = "+1";

				if (updatedValue == null && tutorialGlow.isFixed)
				{
					tutorialGlow.isFixed = false;
				}

				if (!(bool) gamepadCursor.Control && updatedValue != null && gamepadTaskPanelNavigator != null)
				{
					// Null means every bag is deposited or animating, or the backward branch
					// already picked a bag up.
					UnityEngine.UI.Image image = GamepadGrabNextChipBag();

					//If there is no image it means all chips are inside
					if (!ReferenceEquals(image, null))
						PickUpChipBag(gamepadTaskPanelNavigator.IsBackward
										  ? image
										  : gamepadTaskPanelNavigator.Current);
					else
					{
						gamepadCursor.ToggleControl(true, true);
					}
				}
			}
			else if(gamepadCursor != null)
				gamepadCursor.ToggleControl(true, true);
		}

		private Sprite GetChipBagSprite(ChipBagType type)
		{
			// Maps each type to the sprite at its own numeric index, with None at 0.
			return type switch
						{
						  ChipBagType.Yellow => chipBagsSprites[1],
						  ChipBagType.Blue => chipBagsSprites[2],
						  ChipBagType.Red => chipBagsSprites[3],
						  ChipBagType.Brown => chipBagsSprites[4],
						  ChipBagType.Green => chipBagsSprites[5],
						  _ => chipBagsSprites[0]
						};
		}

		public void PickUpChipBag(UnityEngine.UI.Image bag)
		{
			// heldChipBagIndex keeps its previous value if the image is not one of the bags.
			drag.CurRectTransform = bag.rectTransform;

			// get the index of the bag from the pool
			for (int i = 0; i < chipBags.Length; i++)
			{
				if (drag.CurRectTransform.gameObject == chipBags[i].image.gameObject)
				{
					heldChipBagIndex = i;
					break;
				}
			}
		}

		public void DropChipBag()
		{
			// Passes the held bag's own type, so the band checked is the one belonging to that
			// bag.
			if (drag.CurRectTransform != null)
				CheckToStockChipBag((int) chipBags[heldChipBagIndex].type);
		}

		public void CheckToStockChipBag(int chipBagType)
		{
			// get zone to check from bag type
			Range<float> yRange;
			// Local-y band per type; for example, type 2 accepts a drop between 100 and 135, and
			// any other value accepts only exactly 0.
			switch (chipBagType)
			{
				case 1:
					yRange = new Range<float>(280f, 317f);
					break;
				case 2:
					yRange = new Range<float>(100f, 135f);
					break;
				case 3:
					yRange = new Range<float>(-80f, -40f);
					break;
				case 4:
					yRange = new Range<float>(-2.5f, 40f);
					break;
				case 5:
					yRange = new Range<float>(-183f, -150f);
					break;
				default:
					yRange = new Range<float>(0f, 0f);
					break;
			}

			// Read before the next line resets the bag's position to zero.
			float dropY = drag.CurRectTransform.localPosition.y;

			// set position of the bag back to its default position
			chipBags[heldChipBagIndex].image.transform.localPosition = Vector3.zero;

			// In VR, any drop starts the deposit, with no band or busy check.
			if (Globals.IN_VR)
				chipBags[heldChipBagIndex].isDepositing = true;
			else if (yRange.Min <= dropY && dropY <= yRange.Max)
			{
				// If any bag is already animating, the drop is cancelled.
				foreach (ChipBag chipBag in chipBags)
				{
					//Only one chip Bag can be interacted at a time
					if (chipBag.IsInteractable())
					{
						drag.Drop();
						return;
					}
				}

				// For example, a type 2 bag dropped at local y 120 with no bag busy starts sinking
				// on the next FixedUpdate.
				chipBags[heldChipBagIndex].isDepositing = true;
			}

			drag.Drop();
		}

		/// <summary>
		/// Sinks each depositing bag into its row from the deposit start height; a bag that reaches
		/// the pull start height is deposited and hidden, and the task checks for completion. A bag
		/// being pulled up rises until the pull end height.
		/// </summary>
		private void ChipBagAnimateMechanics()
		{
			for (int i = 0; i < chipBags.Length; i++)
			{
				RectTransform rt = chipBags[i].image.rectTransform;
				Vector2 pos = rt.anchoredPosition;
				if (chipBags[i].isDepositing)
				{
					// Min clamps the start: a bag above 100 jumps to 100 before stepping, so 100
					// becomes 98.
					pos.y = Mathf.Min(pos.y, CHIP_BAG_DEPOSIT_ANIMATION_START_Y) - CHIP_BAG_ANIMATION_Y_SPEED;
					rt.anchoredPosition = pos;
					if (pos.y <= CHIP_BAG_PULL_START_ANIMATION_Y)
					{
						chipBags[i].isDepositing = false;
						chipBags[i].isDeposited = true;
						// A deposited bag is hidden, which also excludes it from the gamepad
						// filters that test activeSelf.
						chipBags[i].image.gameObject.SetActive(false);
						PlayBagSound();
						CheckForComplete();
					}
				}
				else if (chipBags[i].isPullingUp)
				{
					// Clamped, so the last step lands exactly on -380.32.
					pos.y = Mathf.Min(pos.y + CHIP_BAG_ANIMATION_Y_SPEED, CHIP_BAG_PULL_END_ANIMATION_Y);
					rt.anchoredPosition = pos;
					if (pos.y >= CHIP_BAG_PULL_END_ANIMATION_Y)
					{
						chipBags[i].isPullingUp = false;
						PlayBagSound();
					}
				}
			}
		}

		/// <summary>
		/// Takes the first shown bag of the type that is still to stock with the gamepad, and puts
		/// the cursor on it; false when there is none.
		/// </summary>
		private bool GamepadGrabChipBag(int chipBagType)
		{
			for (int i = 0; i < chipBags.Length; i++)
			{
				// Skips a bag of another type, one already deposited, one that is animating, or
				// one that is hidden.
				if ((int) chipBags[i].type != chipBagType || chipBags[i].isDeposited || chipBags[i].IsInteractable() || !chipBags[i].image.gameObject.activeSelf)
					continue;
				PickUpChipBag(chipBags[i].image);
				gamepadCursor.ToggleControl(false, false);
				gamepadCursor.SetCursorPosition(chipBags[i].image.transform.position);
				gamepadCursor.ToggleControl(false, true);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Called once a bag finishes depositing (ChipBagAnimateMechanics).
		/// </summary>
		private void CheckForComplete()
		{
			// CheckForComplete starts the sequence only when every bag is deposited; an empty
			// array completes at once.
			foreach (var chipBag in chipBags)
			{
				if (!chipBag.isDeposited)
				{
					return;
				}
			}

			StartCoroutine(CompleteVisualTaskSequence());
		}

		private void PlayBagSound()
		{
			// value decides which of the two sound functions plays.
			MasterAudio.FunctionType funcType = (bool) value
													? MasterAudio.FunctionType.StockShelfIo_TaskOccurrenceDeposits
													: MasterAudio.FunctionType.StockShelfIo_TaskCorrectionWithdrawals;

			AudioController.Play(funcType);
		}

		public void OnGamepadConnected() { }

		public void OnGamepadUpdate()
		{
			// Gamepad help runs only while value is true.
			if ((bool) value)
			{
				PickUpNextChipBag();
			}
		}

		public void OnGamepadDisconnected(bool closingPanel)
		{
			if(!closingPanel)
				gamepadCursor.ToggleControl(true, true);
		}

		private void PickUpNextChipBag()
		{
			//Keywords
			//DEPOSIT
			if (taskDeclaration.keyword1.Text == "DEPOSIT")
			{
				// Each of the four accepted instruction texts maps to a primary bag type and a
				// fallback type; for example, the first maps to type 2 and then type 1.
				string text = taskDeclaration.IOInstruction3.Value;
				if (text == "UNASPIRIN" || text == "TESTICLES" || text == "OPTICS" || text == "DODECAGON")
				{
					int chipBag = 0;
					int chipBag1 = 0;
					switch (text)
					{
						case "UNASPIRIN":
							chipBag = 2;
							chipBag1 = 1;
							break;
						case "TESTICLES":
							chipBag = 3;
							chipBag1 = 4;
							break;
						case "OPTICS":
							chipBag = 4;
							chipBag1 = 5;
							break;
						case "DODECAGON":
							chipBag = 3;
							chipBag1 = 4;
							break;
					}

					// Tries the primary type first, then the fallback.
					if (GamepadGrabChipBag(chipBag))
						return;

					if (chipBag1 != 0 && GamepadGrabChipBag(chipBag1))
						return;
				}
			}
		}

		private UnityEngine.UI.Image GamepadGrabNextChipBag()
		{
			// Bags not yet deposited and not animating.
			ChipBag[] phase1Filtered = Array.FindAll(chipBags, c => !c.isDeposited && !c.isDepositing &&!c.isPullingUp);
			if(phase1Filtered.Length == 0)
				return null;

			if (gamepadTaskPanelNavigator.IsBackward)
			{
				// Backward navigation prefers bags that are active.
				ChipBag[] phase2Filtered = Array.FindAll(phase1Filtered, c => c.image.gameObject.activeSelf);
				if (phase2Filtered.Length == 0) //Pick up unspawned bag
				{
					// None are active: a random remaining bag is picked up and placed at
					// mid-screen width and 80% of the screen height, and null is returned.
					ChipBag unspawnChipBag = phase1Filtered[Random.Range(0, phase1Filtered.Length)];

					PickUpChipBag(unspawnChipBag.image);
					chipBags[heldChipBagIndex].image.transform.position = new Vector2(Screen.width / 2f, Screen.height * 0.8f);
					return null;
				}

				return phase2Filtered[0].image;
			}

			// Forward navigation returns the first remaining bag in array order.
			return phase1Filtered[0].image;
		}
	}
}
