/*
 * Runs a drag-and-drop drink task in three fixed steps: pour coconut from the blender, pour milk
 * foam from the beaker, then scoop chocolate with the spoon and pour it on, after which the task
 * completes. While a tool is held, Update calls DragItem and, when the tool is over the cup's
 * trigger, tips it toward its pour angle. Near that angle SetPouring starts the stream, and
 * FixedUpdate grows the cup's layer until it is full; that releases the tool and moves taskState
 * on. One pourCoroutine field is shared by the stream animations and the spoon pour, so starting
 * one stops the other.
 */
using System;
using System.Collections;
using static GamepadCursor;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels
{
	/// <summary>
	/// The gamepad methods near the end implement these two interfaces.
	/// </summary>
	public class NordaVoMakeDrink_IO : DraggableTaskPanel, IGamepadCursor, IGamepadCursorUpdate
	{
		protected override void Awake()
		{
			// Unity runs Awake before OnEnable, so these start positions are set before ResetTask
			// puts the tools on them.
			base.Awake();
			// Where each tool rests, to put it back when let go.
			blenderStart = blender.parent.rectTransform.anchoredPosition;
			beakerStart = beaker.container.rectTransform.anchoredPosition;
			spoonStart = spoon.image.rectTransform.anchoredPosition;
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			// Every enable restarts the task from the coconut step with empty layers.
			ResetTask();
			if (gamepadCursor != null && InputDeviceManager.DeviceType == InputDevice.Gamepad)
				OnGamepadConnected();
		}

		private void OnDisable()
		{
			// ReleaseItem runs first, so ResetPourCoroutine also stops and clears any
			// end-of-stream coroutine that the release starts.
			ReleaseItem();
			ResetPourCoroutine();
			if (gamepadCursor != null)
				OnGamepadDisconnected(true);
		}

		private void Update()
		{
			if (draggableItem == null || !draggableItem.dragging)
				return;

			// The held tool follows the pointer; over the cup the container tips toward its pour.
			draggableItem.DragItem();
			switch (taskState)
			{
				case TaskState.CocountFill:
					// The tilt target is 330 over the trigger and 359.99 elsewhere, so leaving the
					// trigger tips the blender back upright.
					blenderTargetRotation = Over(cup.pourTriggerBlender, blender.parent.transform) ? Blender.START_POUR_ROTATION : DEFAULT_CONTAINER_ROTATION;
					// Each frame the angle moves a tenth of the way that is left. From 359.99
					// toward 330, the first frame reaches about 356.99.
					blender.Rotate(Quaternion.Euler(0f, 0f, Mathf.LerpAngle(blender.GetRotation().eulerAngles.z, blenderTargetRotation, Blender.ROTATION_SPEED)));
					// The pour holds only within 2 degrees of 330. With 30 degrees left and 0.9 of
					// it kept each frame, that takes 26 frames.
					SetPouring(Mathf.Abs(Mathf.DeltaAngle(blender.GetRotation().eulerAngles.z, Blender.START_POUR_ROTATION)) < 2f);
					break;
				case TaskState.MilkFoamFill:
					// The beaker tips to 300 at 0.05 a frame, so about 67 frames pass before its
					// 60-degree gap is under 2.
					float target = Over(cup.pourTriggerBeaker, beaker.container.transform) ? Beaker.TARGET_ROTATION : DEFAULT_CONTAINER_ROTATION;
					float angle = Mathf.LerpAngle(beaker.container.transform.localEulerAngles.z, target, Beaker.ROTATION_SPEED);
					beaker.container.transform.localRotation = Quaternion.Euler(0f, 0f, angle);
					SetPouring(Mathf.Abs(Mathf.DeltaAngle(angle, Beaker.TARGET_ROTATION)) < 2f);
					break;
				case TaskState.ChocolateTopping:
					// The empty spoon scoops in the bowl; the full one pours over the cup.
					if (!isSpoonFull && Over((RectTransform)chocolateBowl.transform, spoon.image.transform))
						ChocolateTopping_ScoopChocolate(false);
					else if (isSpoonFull && Over(cup.pourTriggerSpoon, spoon.image.transform))
						ChocolateTopping_PourChocolate();
					break;
			}
		}

		private void FixedUpdate()
		{
			if (!isPouring)
				return;

			// Pouring fills the cup step by step; the full layer ends the pour.
			if (taskState == TaskState.CocountFill)
			{
				// Each physics step adds 0.5 to the coconut height, so an empty cup fills in 360
				// steps. Heights are kept when the pour stops, so a later pour goes on from there.
				cup.Coconut_Fill();
				if (cup.Coconut_isFull())
					Cocount_FinishPouring();
			}
			else if (taskState == TaskState.MilkFoamFill)
			{
				// At 0.25 a step up to 22, the foam fills in exactly 88 steps.
				cup.MilkFoam_Fill();
				if (cup.MilkFoam_isFull())
					MilkFoam_FinishPouring();
			}
		}

		private void ResetTask()
		{
			ResetPourCoroutine();
			draggableItem = null;
			// Setting the flag directly, rather than through SetPouring, starts no end-of-stream
			// animation; the stream is hidden below instead.
			isPouring = false;
			isSpoonFull = false;
			blender.parent.rectTransform.anchoredPosition = blenderStart;
			blender.Rotate(Quaternion.Euler(0f, 0f, DEFAULT_CONTAINER_ROTATION));
			beaker.container.rectTransform.anchoredPosition = beakerStart;
			beaker.container.transform.localRotation = Quaternion.Euler(0f, 0f, DEFAULT_CONTAINER_ROTATION);
			spoon.image.rectTransform.anchoredPosition = spoonStart;
			spoon.image.transform.localRotation = Quaternion.identity;
			spoon.scoopItem.gameObject.SetActive(false);
			SetHeight(cup.coconutFill, 0f);
			SetHeight(cup.milkFoamFill, 0f);
			cup.chocolateTopping.gameObject.SetActive(false);
			fluidPour.gameObject.SetActive(false);
			// The state is switched last, so the blender alone takes the pointer once everything
			// is back in place.
			SwitchTaskState(TaskState.CocountFill);
		}

		private void ResetPourCoroutine()
		{
			// The field may hold the stream start, the stream end or the spoon pour, since all
			// three share it.
			if (pourCoroutine != null)
				StopCoroutine(pourCoroutine);
			pourCoroutine = null;
		}

		private void SwitchTaskState(TaskState _taskState)
		{
			taskState = _taskState;
			// Only the tool of the step takes the pointer.
			blender.parent.raycastTarget = taskState == TaskState.CocountFill;
			beaker.container.raycastTarget = taskState == TaskState.MilkFoamFill;
			spoon.image.raycastTarget = taskState == TaskState.ChocolateTopping;
			if (spoonIndicator != null)
				spoonIndicator.gameObject.SetActive(taskState == TaskState.ChocolateTopping);
			// The milk-foam release has just started the end-of-stream coroutine. Clearing
			// pourCoroutine here also lets ChocolateTopping_PourChocolate pass its null check.
			if (taskState == TaskState.ChocolateTopping)
			{
				// The stream of the last pour is gone: the spoon's pour is the one running now.
				ResetPourCoroutine();
				fluidPour.gameObject.SetActive(false);
			}
			if (taskState == TaskState.Complete)
				CompleteTask();
		}

		public void ReleaseItem()
		{
			// In the Complete state nothing is released.
			switch (taskState)
			{
				case TaskState.CocountFill: Cocount_ReleaseBlender(); break;
				case TaskState.MilkFoamFill: MilkFoam_ReleaseBeaker(); break;
				case TaskState.ChocolateTopping: ChocolateTopping_ReleaseSpoon(); break;
			}
		}

		public void Cocount_PickupBlender()
		{
			// The pick-up does nothing outside its own step.
			if (taskState == TaskState.CocountFill)
				Grab(blender.parent);
		}

		public void Cocount_ReleaseBlender()
		{
			// LetGo clears draggableItem only when the blender is the held tool, but the blender
			// always goes back and stands upright.
			SetPouring(false);
			LetGo(blender.parent, blenderStart);
			blender.Rotate(Quaternion.Euler(0f, 0f, DEFAULT_CONTAINER_ROTATION));
		}

		private void Cocount_FinishPouring()
		{
			// The full blender is put back and its stream starts to run dry; after the switch,
			// only the beaker takes the pointer.
			Cocount_ReleaseBlender();
			SwitchTaskState(TaskState.MilkFoamFill);
		}

		public void MilkFoam_PickupBeaker()
		{
			if (taskState == TaskState.MilkFoamFill)
				Grab(beaker.container);
		}

		public void MilkFoam_ReleaseBeaker()
		{
			SetPouring(false);
			LetGo(beaker.container, beakerStart);
			beaker.container.transform.localRotation = Quaternion.Euler(0f, 0f, DEFAULT_CONTAINER_ROTATION);
		}

		private void MilkFoam_FinishPouring()
		{
			// After this release, the switch to ChocolateTopping stops the end-of-stream animation
			// and hides the stream at once.
			MilkFoam_ReleaseBeaker();
			SwitchTaskState(TaskState.ChocolateTopping);
		}

		public void ChocolateTopping_PickupSpoon()
		{
			if (taskState == TaskState.ChocolateTopping)
				Grab(spoon.image);
		}

		public void ChocolateTopping_ReleaseSpoon()
		{
			// A pouring spoon finishes its pour; otherwise it goes back (a scoop stays on it).
			if (pourCoroutine != null && taskState == TaskState.ChocolateTopping)
				return;
			// A full spoon keeps isSpoonFull when it goes back, so it can be taken up again and
			// poured.
			LetGo(spoon.image, spoonStart);
		}

		public void ChocolateTopping_ScoopChocolate(bool skipItemCheck)
		{
			// The held spoon (unless told to skip the check) takes a scoop of chocolate.
			if (taskState != TaskState.ChocolateTopping || isSpoonFull)
				return;
			// Passing true lets a caller fill the spoon while it is not held.
			if (!skipItemCheck && (draggableItem == null || !draggableItem.dragging))
				return;
			isSpoonFull = true;
			spoon.scoopItem.gameObject.SetActive(true);
			// With no stage sprites, the scoop keeps whatever sprite it has.
			if (spoon.chocolatePouringStages != null && spoon.chocolatePouringStages.Length > 0)
				spoon.scoopItem.sprite = spoon.chocolatePouringStages[0];
			if (scoopSound != null)
				audioSource.PlayOneShot(scoopSound);
		}

		public void ChocolateTopping_PourChocolate()
		{
			// Update calls this every frame the full spoon is over the cup; these guards start the
			// pour only once for each scoop.
			if (taskState != TaskState.ChocolateTopping || !isSpoonFull || pourCoroutine != null)
				return;
			pourCoroutine = StartCoroutine(E_PourChocolateAnimation());
		}

		private void ChocolateTopping_Finish()
		{
			// This runs from inside the pour coroutine, so the field is only cleared here and the
			// coroutine is not stopped.
			pourCoroutine = null;
			isSpoonFull = false;
			spoon.scoopItem.gameObject.SetActive(false);
			LetGo(spoon.image, spoonStart);
			// Complete hands over to CompleteTask through SwitchTaskState.
			SwitchTaskState(TaskState.Complete);
		}

		private IEnumerator E_PourChocolateAnimation()
		{
			// The spoon tips over the cup, the scoop runs out stage by stage and the topping
			// builds up on the drink.
			spoon.image.transform.localRotation = Quaternion.Euler(0f, 0f, Spoon.ROTATION_SPEED * 100f);
			if (pourSound != null)
				audioSource.PlayOneShot(pourSound);
			// The step count is the longer of the two stage arrays, and at least 1. For example, 3
			// spoon stages and 5 cup stages give 5 steps of 0.2 s each; the spoon keeps its third
			// sprite, and the cup goes from stage 0 up to stage 4.
			int stages = Mathf.Max(spoon.chocolatePouringStages?.Length ?? 0, cup.chocolateToppingStages?.Length ?? 0, 1);
			for (int i = 0; i < stages; i++)
			{
				if (spoon.chocolatePouringStages != null && i < spoon.chocolatePouringStages.Length)
					spoon.scoopItem.sprite = spoon.chocolatePouringStages[i];
				cup.ChocolateTopping_Fill();
				yield return new WaitForSeconds(SPOON_POUR_SPEED);
			}
			spoon.image.transform.localRotation = Quaternion.identity;
			ChocolateTopping_Finish();
		}

		private void SetPouring(bool shouldPour)
		{
			// Update calls this every frame, so acting only on a change keeps the running
			// animation from restarting.
			if (isPouring == shouldPour)
				return;
			isPouring = shouldPour;
			ResetPourCoroutine();
			// Leaving the trigger part-way through the start animation stops it and goes straight
			// to the end animation.
			pourCoroutine = StartCoroutine(shouldPour ? E_StartPourAnimation() : E_EndPourAnimation());
			if (shouldPour && pourSound != null)
				audioSource.PlayOneShot(pourSound);
		}

		private IEnumerator E_StartPourAnimation()
		{
			// The stream starts at the tipped container's spout, then keeps running.
			Transform anchor = taskState == TaskState.CocountFill ? blender.fluidPourAnchor : beaker.fluidPourAnchor;
			fluidPour.transform.position = anchor.position;
			fluidPour.gameObject.SetActive(true);
			yield return new WaitForSeconds(POUR_ANIMATION_DELAY);
			// A null sprite array plays nothing.
			foreach (Sprite sprite in fluidStartSprites ?? new Sprite[0])
			{
				fluidPour.sprite = sprite;
				yield return new WaitForSeconds(POUR_ANIMATION_SPEED);
			}
			// With cycle sprites, this loop never ends by itself; only ResetPourCoroutine stops
			// it. The stream is moved to the spout on each frame because the container is still
			// moving.
			for (int i = 0; fluidCycleSprites != null && fluidCycleSprites.Length > 0; i++)
			{
				fluidPour.transform.position = anchor.position;
				fluidPour.sprite = fluidCycleSprites[i % fluidCycleSprites.Length];
				yield return new WaitForSeconds(POUR_ANIMATION_SPEED);
			}
		}

		private IEnumerator E_EndPourAnimation()
		{
			// The stream runs dry, then goes.
			foreach (Sprite sprite in fluidEndSprites ?? new Sprite[0])
			{
				fluidPour.sprite = sprite;
				// Each end frame lasts 0.01 s, far shorter than the 0.1 s start and cycle frames.
				yield return new WaitForSeconds(POUR_ANIMATION_SPEED_END);
			}
			fluidPour.gameObject.SetActive(false);
			// The field is cleared so ChocolateTopping_PourChocolate can start once the stream is
			// gone.
			pourCoroutine = null;
		}

		public void OnGamepadConnected()
		{
			// The cursor starts on the blender, the tool of the first step.
			gamepadCursor.OnBeginGamepadInteraction(blender.parent.rectTransform.anchoredPosition, this);
		}

		public void OnGamepadDisconnected(bool closingPanel)
		{
			ReleaseCurrentGrabbableObject();
			gamepadCursor.OnEndGamepadInteraction();
		}

		public void OnGamepadUpdate()
		{
			// The cursor holds the tool while it is taken up, and is free otherwise.
			if (draggableItem != null && draggableItem.dragging)
				gamepadCursor.Lock(((RectTransform)draggableItem.CurRectTransform).anchoredPosition);
			else
				gamepadCursor.Unlock();
		}

		private void GrabCurrentGrabbableObject()
		{
			// In the Complete state no tool is taken up.
			switch (taskState)
			{
				case TaskState.CocountFill: Cocount_PickupBlender(); break;
				case TaskState.MilkFoamFill: MilkFoam_PickupBeaker(); break;
				case TaskState.ChocolateTopping: ChocolateTopping_PickupSpoon(); break;
			}
		}

		private void ReleaseCurrentGrabbableObject()
		{
			ReleaseItem();
		}

		public NordaVoMakeDrink_IO()
		{
		}

		[Header("References")]
		[SerializeField]
		private Blender blender;

		[SerializeField]
		private Beaker beaker;

		[SerializeField]
		private Cup cup;

		[SerializeField]
		private Spoon spoon;

		/// <summary>
		/// Its rect is the area where the empty spoon scoops.
		/// </summary>
		[SerializeField]
		private Image chocolateBowl;

		/// <summary>
		/// A single stream image is shared by the blender and the beaker and moved to whichever
		/// spout is pouring.
		/// </summary>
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
		/// LerpAngle and DeltaAngle treat this as 0.01 degrees short of upright, so tipping toward
		/// 330 or 300 takes the short way down from it.
		/// </summary>
		private const float DEFAULT_CONTAINER_ROTATION = 359.99f;

		/// <summary>
		/// All these timings are seconds per frame of the stream animation.
		/// </summary>
		private const float POUR_ANIMATION_DELAY = 0.2f;

		private const float POUR_ANIMATION_SPEED = 0.1f;

		private const float POUR_ANIMATION_SPEED_END = 0.01f;

		private readonly Vector2 BLENDER_PARENT_START_POSITION;

		private readonly Vector2 BEAKER_START_POSITION;

		private readonly Vector2 SPOON_START_POSITION;

		private const float SPOON_POUR_SPEED = 0.2f;

		/// <summary>
		/// Holds the tool being dragged, or null when no tool is held; only Grab sets it.
		/// </summary>
		private DraggableItem draggableItem;

		private TaskState taskState;

		/// <summary>
		/// FixedUpdate fills the cup only while this is true; only SetPouring and ResetTask change
		/// it.
		/// </summary>
		private bool isPouring;

		private Coroutine pourCoroutine;

		private float blenderTargetRotation;

		private bool isSpoonFull;

		private Vector2 blenderStart;
		private Vector2 beakerStart;
		private Vector2 spoonStart;

		/// <summary>Whether the tool's place lies over the area.</summary>
		private static bool Over(RectTransform area, Transform tool) => area.rect.Contains(area.InverseTransformPoint(tool.position));

		/// <summary>
		/// The width stays the same and only the height changes; a height of 0 empties a layer.
		/// </summary>
		private static void SetHeight(Image fill, float height) => fill.rectTransform.sizeDelta = new Vector2(fill.rectTransform.sizeDelta.x, height);

		/// <summary>Takes the tool up: it follows the pointer from where it was taken.</summary>
		private void Grab(Image tool)
		{
			// A new DraggableItem is made for each pick-up, with the panel's own RectTransform
			// passed to the setup.
			draggableItem = new DraggableItem(tool);
			setupDraggableItem(draggableItem, tool.rectTransform, (RectTransform)transform);
			draggableItem.StartDragging(tool, true);
		}

		/// <summary>Lets the tool go: back to its place.</summary>
		private void LetGo(Image tool, Vector2 start)
		{
			// Only the held tool is stopped, so letting go of another tool leaves the current drag
			// alone.
			if (draggableItem != null && draggableItem.CurRectTransform == tool.rectTransform)
			{
				draggableItem.StopDragging(false);
				draggableItem = null;
			}
			// The tool goes back to its start even when it was not held.
			tool.rectTransform.anchoredPosition = start;
		}

		/// <summary>
		/// The steps run in this order. SwitchTaskState moves to each next one as a layer fills or
		/// the spoon pour ends.
		/// </summary>
		private enum TaskState
		{
			CocountFill,
			MilkFoamFill,
			ChocolateTopping,
			Complete
		}

		[Serializable]
		private struct Blender
		{
			public void Rotate(Quaternion rotation)
			{
				// The parent image is the one that turns, so the whole blender tips as one.
				parent.transform.localRotation = rotation;
			}

			public Quaternion GetRotation()
			{
				return parent.transform.localRotation;
			}

			public Image parent;

			public Image container;

			public Image filling;

			public RectMask2D fillingMask;

			public Transform fluidPourAnchor;

			/// <summary>
			/// This is 30 degrees tipped from upright.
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
			/// This is 60 degrees tipped from upright.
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
			/// The pour sets the spoon to this times 100, which is -30 degrees.
			/// </summary>
			public const float ROTATION_SPEED = -0.3f;
		}

		[Serializable]
		private struct Cup
		{
			/// <summary>
			/// Cup is a struct, but its methods change only the Image components it points to, so
			/// calls through the cup field act on the scene.
			/// </summary>
			public void Coconut_Fill()
			{
				RectTransform fill = coconutFill.rectTransform;
				// The Min clamp stops the height at the maximum. After 359 steps the height is
				// 179.5; the next step gives Min(179.6, 180.0) = 179.6, which counts as full.
				fill.sizeDelta = new Vector2(fill.sizeDelta.x, Mathf.Min(COCONUT_MAX_FLUID_HEIGHT, fill.sizeDelta.y + COCONUT_FLUID_SPEED));
			}

			public bool Coconut_isFull()
			{
				return coconutFill.rectTransform.sizeDelta.y >= COCONUT_MAX_FLUID_HEIGHT;
			}

			public void MilkFoam_Fill()
			{
				RectTransform fill = milkFoamFill.rectTransform;
				fill.sizeDelta = new Vector2(fill.sizeDelta.x, Mathf.Min(MLIK_FOAM_MAX_FLUID_HEIGHT, fill.sizeDelta.y + MLIK_FOAM_FLUID_SPEED));
			}

			public bool MilkFoam_isFull()
			{
				return milkFoamFill.rectTransform.sizeDelta.y >= MLIK_FOAM_MAX_FLUID_HEIGHT;
			}

			/// <summary>The topping shows on the drink, one stage further each call.</summary>
			public void ChocolateTopping_Fill()
			{
				if (!chocolateTopping.gameObject.activeSelf)
				{
					chocolateTopping.gameObject.SetActive(true);
					if (chocolateToppingStages != null && chocolateToppingStages.Length > 0)
						chocolateTopping.sprite = chocolateToppingStages[0];
					return;
				}
				if (chocolateToppingStages == null || chocolateToppingStages.Length == 0)
					return;
				// IndexOf gives -1 for a sprite that is not in the array, so the next stage is 0,
				// the first one.
				int stage = System.Array.IndexOf(chocolateToppingStages, chocolateTopping.sprite);
				// The topping stays on the last stage once it gets there.
				chocolateTopping.sprite = chocolateToppingStages[Mathf.Min(stage + 1, chocolateToppingStages.Length - 1)];
			}

			public Image coconutFill;

			public Image milkFoamFill;

			public Image chocolateTopping;

			public RectMask2D fluidPourMask;

			/// <summary>
			/// Over tests the tool's position against these three areas.
			/// </summary>
			public RectTransform pourTriggerBlender;

			public RectTransform pourTriggerBeaker;

			public RectTransform pourTriggerSpoon;

			public Sprite[] chocolateToppingStages;

			public const float COCONUT_MAX_FLUID_HEIGHT = 179.6f;

			public const float COCONUT_FLUID_SPEED = 0.5f;

			private const float MLIK_FOAM_FLUID_SPEED = 0.25f;

			public const float MLIK_FOAM_MAX_FLUID_HEIGHT = 22f;

			public const float FLUID_POUR_MASK_DEFAULT_Y = 588.5f;
		}
	}
}
