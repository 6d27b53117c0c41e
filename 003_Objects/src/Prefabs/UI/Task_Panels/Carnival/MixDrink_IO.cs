/*
 * Runs a drag-and-drop drink-mixing panel as a four-stage state machine. The player drags both
 * ingredients into the open shaker, shakes the closed shaker by dragging it far enough, then tips
 * it over the glass until the cup is full. OnEnable resets every piece and enters Empty.
 * Depositing both ingredients moves to Mixing, enough drag distance moves to Pouring, and a full
 * cup moves to Done, which completes the task. Update drives dragging, shaking and tipping each
 * frame while FixedUpdate fills the cup; the two share isPouring, which only SetPouring changes.
 */
using System;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Carnival
{
	/// <summary>
	/// Implements both gamepad cursor interfaces so the cursor starts at the shaker, follows it
	/// while held and ends when the panel closes.
	/// </summary>
	public class MixDrink_IO : DraggableTaskPanel, GamepadCursor.IGamepadCursor, GamepadCursor.IGamepadCursorUpdate
	{
		[Header("Tweakables")]
		[SerializeField]
		private Color fluidColor;

		[Separator("Sound", true)]
		[SerializeField]
		private AudioSource loopingSource;
		[SerializeField]
		private AudioClip shakingLoop;
		[SerializeField]
		private AudioClip pouringLoop;
		[SerializeField]
		private AudioClip addIngredient;

		// Private Fields
		private DraggableItem draggableItem;
		/// <summary>
		/// Ingredient held by the pointer, or null; at most one is held, and while it is set
		/// ReleaseCurrentGrabbableObject releases it rather than the shaker.
		/// </summary>
		private Image selectedIngredient;
		/// <summary>
		/// Changed only through SwitchTaskState and only forward, Empty to Mixing to Pouring to
		/// Done; OnEnable is the only way back to Empty.
		/// </summary>
		private DrinkState drinkState;

		private bool firstShakerPickup;
		/// <summary>
		/// Shaker position at the previous frame, used to measure per-frame movement; PickUpShaker
		/// seeds it so the first dragged frame counts no jump from a stale position.
		/// </summary>
		private Vector2 lastShakerLocalLocation;
		private float totalMixedDistance;

		/// <summary>
		/// True while the cup fills; FixedUpdate reads it and SetPouring alone changes it, so the
		/// pouring loop starts and stops once per change.
		/// </summary>
		private bool isPouring;
		private Coroutine pourCoroutine;

		#region Unity Messages

		protected override void Awake()
		{
			base.Awake();
			draggableItem = new DraggableItem(shaker.bottleImage);
			setupDraggableItem(draggableItem, shaker.bottleImage.rectTransform, (RectTransform)transform);
			// Start positions are recorded once so OnEnable can put every piece back each time the
			// panel opens.
			shakerStartLocation = shaker.bottleImage.rectTransform.anchoredPosition;
			mintStartLocation = mint.rectTransform.anchoredPosition;
			iceCubeStartLocation = iceCube.rectTransform.anchoredPosition;
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			// The ingredients are back on the counter, the shaker open and empty, the cup dry.
			foreach ((Image ingredient, Vector2 start) in new[] { (mint, mintStartLocation), (iceCube, iceCubeStartLocation) })
			{
				ingredient.transform.SetParent(ingredientsParent, false);
				ingredient.rectTransform.anchoredPosition = start;
				ingredient.gameObject.SetActive(true);
			}
			selectedIngredient = null;
			shaker.isPickedUp = false;
			shaker.bottleImage.rectTransform.anchoredPosition = shakerStartLocation;
			shaker.bottleImage.transform.localRotation = Quaternion.identity;
			shaker.fluidImage.gameObject.SetActive(false);
			// Zero height empties the cup while keeping its width.
			cupFluid.rectTransform.sizeDelta = new Vector2(cupFluid.rectTransform.sizeDelta.x, 0f);
			cupFluid.color = fluidColor;
			firstShakerPickup = true;
			totalMixedDistance = 0f;
			isPouring = false;
			// Entering Empty also shows the open shaker sprite.
			SwitchTaskState(DrinkState.Empty);

			if (gamepadCursor != null && InputDeviceManager.DeviceType == InputDevice.Gamepad)
				OnGamepadConnected();
		}

		private void OnDisable()
		{
			// Drops whatever is held, so a panel closed mid-drag leaves no ingredient following
			// the pointer and no shaker stuck in its drag.
			ReleaseCurrentGrabbableObject();
			loopingSource.Stop();
			if (gamepadCursor != null)
				OnGamepadDisconnected(true);
		}

		private void Update()
		{
			// A held ingredient follows the pointer.
			if (selectedIngredient != null)
				selectedIngredient.transform.position = Input.mousePosition;

			if (!shaker.isPickedUp)
				return;

			draggableItem.DragItem();
			Vector2 location = shaker.bottleImage.rectTransform.anchoredPosition;
			// Distance in anchored units since last frame; a shaker standing still gives 0.
			float moved = Vector2.Distance(location, lastShakerLocalLocation);
			lastShakerLocalLocation = location;

			if (drinkState == DrinkState.Mixing)
			{
				// Every move of the closed shaker mixes; it rocks while it is shaken, louder the faster.
				totalMixedDistance += moved;
				// Volume follows speed: 40 units in one frame gives 0.5, 80 or more gives full
				// volume.
				loopingSource.volume = Mathf.Clamp01(moved / SHAKER_SOUND_DISTANCE_DIVISOR_CONSTANT);
				shaker.bottleImage.transform.localRotation = Quaternion.Euler(0f, 0f, moved > 0f ? SHAKER_MAX_MIX_ROTATION_Z : 0f);
				// The gamepad needs less than half the mouse distance, 2050 against 4300 units; at
				// 100 units a frame a mouse player shakes for 43 frames.
				float required = InputDeviceManager.DeviceType == InputDevice.Gamepad ? SHAKER_MAX_MIX_DISTANCE_REQUIRED_GAMEPAD : SHAKER_MAX_MIX_DISTANCE_REQUIRED_MOUSE;
				if (totalMixedDistance >= required)
					SwitchTaskState(DrinkState.Pouring);
			}
			else if (drinkState == DrinkState.Pouring)
			{
				// Over the glass the shaker tips to pour; away from it, it stands back up.
				bool overGlass = glassTrigger.rect.Contains(glassTrigger.InverseTransformPoint(shaker.bottleImage.transform.position));
				float angle = shaker.bottleImage.transform.localEulerAngles.z;
				// Eases toward 250 over the glass or 359 away from it; at 60 fps t is about 0.08,
				// so each frame covers about 8% of the remaining angle.
				angle = Mathf.LerpAngle(angle, overGlass ? SHAKER_MAX_POUR_ROTATION : SHAKER_MIN_POUR_ROTATION, SHAKER_ROTATION_SPEED * Time.deltaTime);
				shaker.bottleImage.transform.localRotation = Quaternion.Euler(0f, 0f, angle);
				// Pouring starts only within 10 degrees of full tilt, so 258 pours and 265 does
				// not; leaving the glass stops it once the angle drifts away.
				SetPouring(overGlass && Mathf.Abs(Mathf.DeltaAngle(angle, SHAKER_MAX_POUR_ROTATION)) < 10f);
				UpdateShakerFluidTransform();
			}
		}

		private void FixedUpdate()
		{
			if (!isPouring)
				return;

			// Pouring fills the cup at its speed up to its brim.
			RectTransform fluid = cupFluid.rectTransform;
			// At 50 units a second an empty cup reaches its 170 brim after 3.4 seconds of pouring;
			// the level is kept when pouring stops, so it resumes where it was.
			float height = Mathf.Min(CUP_MAX_FLUID_HEIGHT, fluid.sizeDelta.y + CUP_FLUID_SPEED * Time.fixedDeltaTime);
			fluid.sizeDelta = new Vector2(fluid.sizeDelta.x, height);
			if (height >= CUP_MAX_FLUID_HEIGHT)
				FinishPouring();
		}
		#endregion

		#region Main Task Functions

		private void SwitchTaskState(DrinkState state)
		{
			drinkState = state;
			switch (state)
			{
				case DrinkState.Empty:
					OpenShaker();
					break;
				case DrinkState.Mixing:
					CloseShaker();
					totalMixedDistance = 0f;
					break;
				case DrinkState.Pouring:
					// Mixed: the shaker holds the drink, ready to pour.
					loopingSource.Stop();
					// The drink appears in the shaker only once mixing is done.
					shaker.fluidImage.color = fluidColor;
					shaker.fluidImage.gameObject.SetActive(true);
					break;
				case DrinkState.Done:
					// Stopping the pour first ends the FixedUpdate filling, then the shaker goes
					// back to its place before the task completes.
					SetPouring(false);
					ReleaseShaker();
					CompleteTask();
					break;
			}
		}

		private void OpenShaker()
		{
			shaker.bottleImage.sprite = shaker.openShaker;
		}

		private void CloseShaker()
		{
			shaker.bottleImage.sprite = shaker.closedShaker;
		}

		public void PickUpIngredient(Image ingredient)
		{
			// Ingredients go in while the shaker is open, one at a time.
			if (drinkState != DrinkState.Empty || selectedIngredient != null || ingredient.transform.parent != ingredientsParent)
				return;
			selectedIngredient = ingredient;
			// Moving it last among its siblings draws it above them while dragged.
			ingredient.transform.SetAsLastSibling();
		}

		public void ReleaseIngredient()
		{
			if (selectedIngredient == null)
				return;

			// Let go over the open shaker, it goes in; anywhere else, back to its place.
			RectTransform deposit = depositTrigger.rectTransform;
			// The ingredient's world position is turned into the trigger's local space and tested
			// against its rect.
			if (deposit.rect.Contains(deposit.InverseTransformPoint(selectedIngredient.transform.position)))
			{
				DepositIngredient();
				return;
			}
			// Any ingredient other than the mint is the ice cube, so both go back to their own
			// start.
			selectedIngredient.rectTransform.anchoredPosition = selectedIngredient == mint ? mintStartLocation : iceCubeStartLocation;
			selectedIngredient = null;
		}

		public void DepositIngredient()
		{
			if (selectedIngredient == null)
				return;

			// In the shaker, the ingredient sits behind its glass, each at its own place.
			Image ingredient = selectedIngredient;
			// Cleared before reparenting, so Update stops moving the ingredient to the pointer.
			selectedIngredient = null;
			ingredient.transform.SetParent(behindShakerIngredientsParent, false);
			// SetParent with false keeps local values, then the x is set: 43 for the mint, 56 for
			// the ice cube.
			ingredient.rectTransform.anchoredPosition = new Vector2(ingredient == mint ? MINT_X_DISPLACEMENT : ICE_CUBE_X_DISPLACEMENT, 0f);
			if (addIngredient != null)
				loopingSource.PlayOneShot(addIngredient);
			// Can move the task on to Mixing once both ingredients are in.
			GetAvailableIngredients();
		}

		public void PickUpShaker()
		{
			// The shaker is taken up once it holds its ingredients, until the drink is poured.
			if (drinkState == DrinkState.Empty || drinkState == DrinkState.Done)
				return;
			shaker.isPickedUp = true;
			draggableItem.StartDragging(shaker.bottleImage, true);
			lastShakerLocalLocation = shaker.bottleImage.rectTransform.anchoredPosition;
			firstShakerPickup = false;
			if (drinkState == DrinkState.Mixing)
			{
				loopingSource.clip = shakingLoop;
				loopingSource.loop = true;
				loopingSource.Play();
			}
		}

		public void ReleaseShaker()
		{
			if (!shaker.isPickedUp)
				return;
			// Let go, the shaker stands back in its place.
			shaker.isPickedUp = false;
			draggableItem.StopDragging(false);
			// Wherever it is dropped, the shaker returns to its start position, upright.
			shaker.bottleImage.rectTransform.anchoredPosition = shakerStartLocation;
			shaker.bottleImage.transform.localRotation = Quaternion.identity;
			UpdateShakerFluidTransform();
			// Dropping the shaker stops the cup filling; the mixed distance and cup level are
			// kept.
			SetPouring(false);
			if (drinkState == DrinkState.Mixing)
				loopingSource.Stop();
		}

		private void SetPouring(bool shouldPour)
		{
			// Update calls this every pouring frame, so the guard keeps the loop from restarting
			// each frame.
			if (isPouring == shouldPour)
				return;
			isPouring = shouldPour;
			if (shouldPour)
			{
				loopingSource.clip = pouringLoop;
				loopingSource.loop = true;
				// A fixed volume, since shaking leaves the source at a speed-based volume.
				loopingSource.volume = POURING_VOLUME;
				loopingSource.Play();
			}
			else
			{
				loopingSource.Stop();
			}
		}

		private void FinishPouring()
		{
			// Guards against a second Done transition and a second CompleteTask.
			if (drinkState != DrinkState.Done)
				SwitchTaskState(DrinkState.Done);
		}

		private void UpdateShakerFluidTransform()
		{
			// The drink in the shaker stays at its anchor and level however the shaker tips.
			shaker.fluidImage.transform.position = shaker.fluidAnchor.position;
			shaker.fluidImage.transform.rotation = Quaternion.identity;
		}
		#endregion
		#region IGamepadCursor and IGamepadCursorUpdate
		public void OnGamepadConnected()
		{
			gamepadCursor.OnBeginGamepadInteraction(shaker.bottleImage.rectTransform.anchoredPosition, this);
		}

		public void OnGamepadDisconnected(bool closingPanel)
		{
			ReleaseCurrentGrabbableObject();
			gamepadCursor.OnEndGamepadInteraction();
		}

		public void OnGamepadUpdate()
		{
			// The cursor holds the shaker while it is taken up, and is free otherwise.
			if (shaker.isPickedUp)
				gamepadCursor.Lock(shaker.bottleImage.rectTransform.anchoredPosition);
			else
				gamepadCursor.Unlock();
		}
		#endregion

		/// <summary>
		/// In Empty, grabs the first active mint or ice cube still on the counter, or nothing;
		/// otherwise tries the shaker, which PickUpShaker refuses once Done.
		/// </summary>
		private void GrabCurrentGrabbableObject()
		{
			if (drinkState == DrinkState.Empty)
			{
				foreach (Transform ingredient in ingredientsParent)
				{
					if (ingredient.gameObject.activeSelf && (ingredient == mint.transform || ingredient == iceCube.transform))
					{
						PickUpIngredient(ingredient.GetComponent<Image>());
						return;
					}
				}
				return;
			}
			PickUpShaker();
		}

		private void GetAvailableIngredients()
		{
			// With no ingredient left on the counter, the shaker closes to be mixed.
			if (drinkState == DrinkState.Empty && mint.transform.parent != ingredientsParent && iceCube.transform.parent != ingredientsParent)
				SwitchTaskState(DrinkState.Mixing);
		}

		private void ReleaseCurrentGrabbableObject()
		{
			// A held ingredient takes precedence; the shaker is released only when none is held.
			if (selectedIngredient != null)
				ReleaseIngredient();
			else
				ReleaseShaker();
		}

		public MixDrink_IO()
		{
		}

		// Fields
		[Header("References")]
		[SerializeField]
		private Shaker shaker;
		[SerializeField]
		private Image mint;
		[SerializeField]
		private Image iceCube;
		[SerializeField]
		private Transform ingredientsParent;
		[SerializeField]
		private Transform behindShakerIngredientsParent;
		[SerializeField]
		private RectTransform glassTrigger;
		[SerializeField]
		private Image depositTrigger;
		[SerializeField]
		private Image cupMask;
		[SerializeField]
		private Image cupFluid;
		[SerializeField]
		private RectMask2D cupFluidMask;

		private static readonly Vector2 shakerOpenSize;
		private static readonly Vector2 shakerClosedSize;

		private const float SHAKER_Y_SWITCH_DISPLACEMENT = -16.4f;
		private const float SHAKER_X_SWITCH_DISPLACEMENT = -1f;

		private Vector2 shakerStartLocation;

		/// <summary>
		/// A z of 340 tilts the shaker 20 degrees while it moves.
		/// </summary>
		private const float SHAKER_MAX_MIX_ROTATION_Z = 340f;
		private const float SHAKER_MAX_MIX_DISTANCE_REQUIRED_GAMEPAD = 2050f;
		private const float SHAKER_MAX_MIX_DISTANCE_REQUIRED_MOUSE = 4300f;
		/// <summary>
		/// Pour tilt is 250 over the glass and 359, near upright, away from it.
		/// </summary>
		private const float SHAKER_MAX_POUR_ROTATION = 250f;
		private const float SHAKER_MIN_POUR_ROTATION = 359f;
		private const float SHAKER_ROTATION_SPEED = 5f;
		private const float INGREDIENTS_DEPOSITED_THRESHOLD = -110f;

		private static readonly Vector3 ingredientFallVector;

		private const float MINT_X_DISPLACEMENT = 43f;

		private Vector2 mintStartLocation;

		private const float ICE_CUBE_X_DISPLACEMENT = 56f;

		private Vector2 iceCubeStartLocation;

		/// <summary>
		/// Cup brim height and fill rate in units per second; together they set the pour time.
		/// </summary>
		private const float CUP_MAX_FLUID_HEIGHT = 170f;
		private const float CUP_FLUID_SPEED = 50f;
		private const float CUP_FLUID_MASK_HALF_HEIGHT = 249f;

		/// <summary>
		/// Per-frame movement at which the shaking loop reaches full volume.
		/// </summary>
		private const byte SHAKER_SOUND_DISTANCE_DIVISOR_CONSTANT = 80;
		private const float POURING_VOLUME = 0.65f;

		private enum DrinkState : byte
		{
			Empty,

			Mixing,

			Pouring,

			Done
		}

		[Serializable]
		private struct Shaker
		{
			[Header("References")]
			public Image bottleImage;
			/// <summary>
			/// Point the shaker's fluid is held to while the shaker rotates.
			/// </summary>
			public Transform fluidAnchor;
			public Image fluidImage;

			[Header("Tweakables")]
			public Sprite closedShaker;
			public Sprite openShaker;
			public Sprite[] fluidStartSprites;
			public Sprite[] fluidCycleSprites;
			public Sprite[] fluidEndSprites;

			/// <summary>
			/// Set while the shaker is dragged; Update, ReleaseShaker and the gamepad cursor all
			/// read it.
			/// </summary>
			public bool isPickedUp;
		}
	}
}
