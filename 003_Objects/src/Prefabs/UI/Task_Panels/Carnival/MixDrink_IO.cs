using System;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Carnival
{
	/// <summary>
	/// Implements both gamepad cursor interfaces, so it receives connect and disconnect notices as
	/// well as per-frame gamepad updates.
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
		private Image selectedIngredient;
		private DrinkState drinkState;

		private bool firstShakerPickup;
		private Vector2 lastShakerLocalLocation;
		private float totalMixedDistance;

		private bool isPouring;
		private Coroutine pourCoroutine;

		#region Unity Messages

		protected override void Awake()
		{
		}

		protected override void OnEnable()
		{
		}

		private void OnDisable()
		{
		}

		private void Update()
		{
		}

		private void FixedUpdate()
		{
		}
		#endregion

		#region Main Task Functions

		private void SwitchTaskState(DrinkState state)
		{
		}

		private void OpenShaker()
		{
		}

		private void CloseShaker()
		{
		}

		public void PickUpIngredient(Image ingredient)
		{
		}

		public void ReleaseIngredient()
		{
		}

		public void DepositIngredient()
		{
		}

		public void PickUpShaker()
		{
		}

		public void ReleaseShaker()
		{
		}

		private void SetPouring(bool shouldPour)
		{
		}

		private void FinishPouring()
		{
		}

		private void UpdateShakerFluidTransform()
		{
		}
		#endregion
		#region IGamepadCursor and IGamepadCursorUpdate
		public void OnGamepadConnected()
		{
		}

		public void OnGamepadDisconnected(bool closingPanel)
		{
		}

		public void OnGamepadUpdate()
		{
		}
		#endregion

		private void GrabCurrentGrabbableObject()
		{
		}

		private void GetAvailableIngredients()
		{
		}

		private void ReleaseCurrentGrabbableObject()
		{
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
		/// Rotation constants here are in degrees, as used by Unity transforms.
		/// </summary>
		private const float SHAKER_MAX_MIX_ROTATION_Z = 340f;
		/// <summary>
		/// Gamepad and mouse each have their own mixing threshold, so tuning one does not change
		/// the other.
		/// </summary>
		private const float SHAKER_MAX_MIX_DISTANCE_REQUIRED_GAMEPAD = 2050f;
		private const float SHAKER_MAX_MIX_DISTANCE_REQUIRED_MOUSE = 4300f;
		private const float SHAKER_MAX_POUR_ROTATION = 250f;
		private const float SHAKER_MIN_POUR_ROTATION = 359f;
		private const float SHAKER_ROTATION_SPEED = 5f;
		private const float INGREDIENTS_DEPOSITED_THRESHOLD = -110f;

		private static readonly Vector3 ingredientFallVector;

		private const float MINT_X_DISPLACEMENT = 43f;

		private Vector2 mintStartLocation;

		private const float ICE_CUBE_X_DISPLACEMENT = 56f;

		private Vector2 iceCubeStartLocation;

		private const float CUP_MAX_FLUID_HEIGHT = 170f;
		private const float CUP_FLUID_SPEED = 50f;
		private const float CUP_FLUID_MASK_HALF_HEIGHT = 249f;

		/// <summary>
		/// Declared as byte, so it must stay within 0 to 255; in float arithmetic it converts
		/// implicitly to 80f.
		/// </summary>
		private const byte SHAKER_SOUND_DISTANCE_DIVISOR_CONSTANT = 80;
		private const float POURING_VOLUME = 0.65f;

		/// <summary>
		/// Byte-backed, with values 0 to 3 following declaration order, so reordering or inserting
		/// members changes the stored number of each existing state.
		/// </summary>
		private enum DrinkState : byte
		{
			Empty,

			Mixing,

			Pouring,

			Done
		}

		/// <summary>
		/// Unity serializes and shows this struct in the Inspector only because of [Serializable];
		/// without it the references below are lost.
		/// </summary>
		[Serializable]
		private struct Shaker
		{
			[Header("References")]
			public Image bottleImage;
			public Transform fluidAnchor;
			public Image fluidImage;

			[Header("Tweakables")]
			public Sprite closedShaker;
			public Sprite openShaker;
			public Sprite[] fluidStartSprites;
			public Sprite[] fluidCycleSprites;
			public Sprite[] fluidEndSprites;

			/// <summary>
			/// Mutable flag on a struct; set it as shaker.isPickedUp, not on a copied variable.
			/// </summary>
			public bool isPickedUp;
		}
	}
}
