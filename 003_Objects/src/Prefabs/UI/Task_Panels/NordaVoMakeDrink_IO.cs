using System;
using System.Collections;
using static GamepadCursor;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels
{
	public class NordaVoMakeDrink_IO : DraggableTaskPanel, IGamepadCursor, IGamepadCursorUpdate
	{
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

		private void ResetTask()
		{
		}

		private void ResetPourCoroutine()
		{
		}

		private void SwitchTaskState(TaskState _taskState)
		{
		}

		public void ReleaseItem()
		{
		}

		public void Cocount_PickupBlender()
		{
		}

		public void Cocount_ReleaseBlender()
		{
		}

		private void Cocount_FinishPouring()
		{
		}

		public void MilkFoam_PickupBeaker()
		{
		}

		public void MilkFoam_ReleaseBeaker()
		{
		}

		private void MilkFoam_FinishPouring()
		{
		}

		public void ChocolateTopping_PickupSpoon()
		{
		}

		public void ChocolateTopping_ReleaseSpoon()
		{
		}

		public void ChocolateTopping_ScoopChocolate(bool skipItemCheck)
		{
		}

		public void ChocolateTopping_PourChocolate()
		{
		}

		private void ChocolateTopping_Finish()
		{
		}

		private IEnumerator E_PourChocolateAnimation()
		{
			return null;
		}

		private void SetPouring(bool shouldPour)
		{
		}

		private IEnumerator E_StartPourAnimation()
		{
			return null;
		}

		private IEnumerator E_EndPourAnimation()
		{
			return null;
		}

		public void OnGamepadConnected()
		{
		}

		public void OnGamepadDisconnected(bool closingPanel)
		{
		}

		public void OnGamepadUpdate()
		{
		}

		private void GrabCurrentGrabbableObject()
		{
		}

		private void ReleaseCurrentGrabbableObject()
		{
		}

		public NordaVoMakeDrink_IO()
		{
		}

		/// <summary>
		/// These references are assigned in the Inspector. The structs are [Serializable], so their
		/// public fields appear there too.
		/// </summary>
		[Header("References")]
		[SerializeField]
		private Blender blender;

		[SerializeField]
		private Beaker beaker;

		[SerializeField]
		private Cup cup;

		[SerializeField]
		private Spoon spoon;

		[SerializeField]
		private Image chocolateBowl;

		[SerializeField]
		private Image fluidPour;

		[SerializeField]
		private Transform interactableParent;

		[SerializeField]
		private Image spoonIndicator;

		[Header("Sprites")]
		[SerializeField]
		private Sprite[] fluidStartSprites;

		[SerializeField]
		private Sprite[] fluidCycleSprites;

		[SerializeField]
		private Sprite[] fluidEndSprites;

		[Header("Audio")]
		[SerializeField]
		private AudioClip scoopSound;

		[SerializeField]
		private AudioClip pourSound;

		private readonly Color cocountFillingColor;

		private readonly Color milkFoamFillingColor;

		/// <summary>
		/// Just under a full turn, so the value stays in the 0–360 range that Unity reports for
		/// Euler angles rather than wrapping to 0.
		/// </summary>
		private const float DEFAULT_CONTAINER_ROTATION = 359.99f;

		private const float POUR_ANIMATION_DELAY = 0.2f;

		private const float POUR_ANIMATION_SPEED = 0.1f;

		private const float POUR_ANIMATION_SPEED_END = 0.01f;

		private readonly Vector2 BLENDER_PARENT_START_POSITION;

		private readonly Vector2 BEAKER_START_POSITION;

		private readonly Vector2 SPOON_START_POSITION;

		private const float SPOON_POUR_SPEED = 0.2f;

		private DraggableItem draggableItem;

		private TaskState taskState;

		private bool isPouring;

		private Coroutine pourCoroutine;

		private float blenderTargetRotation;

		private bool isSpoonFull;

		/// <summary>
		/// The steps appear in the order the drink is built. Their implicit values run from 0 for
		/// CocountFill to 3 for Complete.
		/// </summary>
		private enum TaskState
		{
			CocountFill,
			MilkFoamFill,
			ChocolateTopping,
			Complete
		}

		/// <summary>
		/// Blender is a struct, so copying it into a local or passing it by value copies its
		/// fields. A change made through such a copy does not reach the serialized field.
		/// </summary>
		[Serializable]
		private struct Blender
		{
			public void Rotate(Quaternion rotation)
			{
			}

			public Quaternion GetRotation()
			{
				return default(Quaternion);
			}

			public Image parent;

			public Image container;

			public Image filling;

			public RectMask2D fillingMask;

			public Transform fluidPourAnchor;

			/// <summary>
			/// This is 30 degrees short of a full turn, measured on the same 0–360 scale as
			/// DEFAULT_CONTAINER_ROTATION.
			/// </summary>
			public const float START_POUR_ROTATION = 330f;

			public const float ROTATION_SPEED = 0.1f;

			public const float ROTATION_INCREASE = 0.025f;

			public const float FILL_DECREASE_OVER_POUR = 0.2f;

			public const float POUR_ROTATION_Z_OFFSET = 40f;

			public const float FILLING_MASK_DEFAULT_Y = 650f;
		}

		[Serializable]
		private struct Beaker
		{
			public Image container;

			public Transform fluidPourAnchor;

			public const float ROTATION_SPEED = 0.05f;

			/// <summary>
			/// This is 60 degrees short of a full turn, so the beaker tilts twice as far as the
			/// blender's START_POUR_ROTATION.
			/// </summary>
			public const float TARGET_ROTATION = 300f;

			public const float POUR_ROTATION_Z_OFFSET = 82.2f;
		}

		[Serializable]
		private struct Spoon
		{
			public Image image;

			public Image scoopItem;

			public Sprite[] chocolatePouringStages;

			/// <summary>
			/// This is the only negative rotation speed, so the spoon turns the opposite way from
			/// the blender and beaker.
			/// </summary>
			public const float ROTATION_SPEED = -0.3f;
		}

		/// <summary>
		/// Cup is a value type too, so a copy of it is separate from the panel's serialized field.
		/// </summary>
		[Serializable]
		private struct Cup
		{
			public void Coconut_Fill()
			{
			}

			public bool Coconut_isFull()
			{
				return default(bool);
			}

			public void MilkFoam_Fill()
			{
			}

			public bool MilkFoam_isFull()
			{
				return default(bool);
			}

			public void ChocolateTopping_Fill()
			{
			}

			public Image coconutFill;

			public Image milkFoamFill;

			public Image chocolateTopping;

			public RectMask2D fluidPourMask;

			public RectTransform pourTriggerBlender;

			public RectTransform pourTriggerBeaker;

			public RectTransform pourTriggerSpoon;

			public Sprite[] chocolateToppingStages;

			public const float COCONUT_MAX_FLUID_HEIGHT = 179.6f;

			public const float COCONUT_FLUID_SPEED = 0.5f;

			private const float MLIK_FOAM_FLUID_SPEED = 0.25f;

			/// <summary>
			/// The foam layer's cap is 22, far lower than the coconut layer's 179.6, so it forms a
			/// thin band on top.
			/// </summary>
			public const float MLIK_FOAM_MAX_FLUID_HEIGHT = 22f;

			/// <summary>
			/// Rest height for the cup's pour mask, in the same units as
			/// Blender.FILLING_MASK_DEFAULT_Y (650).
			/// </summary>
			public const float FLUID_POUR_MASK_DEFAULT_Y = 588.5f;
		}
	}
}
