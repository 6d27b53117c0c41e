/*
 * Runs a drag-and-drop task panel in which one of several object images is always held under the
 * pointer. Awake records each image's starting place. Each opening restores those places, grabs
 * image 0, and then the first Update swaps in a random image. Each frame the held item follows the
 * pointer, clamped to its frame. Above the drop line the panel handler's active window becomes the
 * target: it moves with the pointer while the button is down and is dropped when it is let go.
 * Gamepad left and right presses step the held object through the image array.
 */
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Common;

public class DropObject_IO : DraggableTaskPanel, GamepadCursor.IGamepadCursor, GamepadCursor.IGamepadCursorUpdate
{
		[SerializeField]
		private RectTransform frontMaskParent;
		[SerializeField]
		private RectTransform behindMaskParent;
		[SerializeField]
		private Image[] objectImages;
		[SerializeField]
		private float yDropPoint, yOffFramePoint;

		[Header("Audio")]
		[SerializeField]
		private AudioClip[] pickUpSounds;
		[SerializeField]
		private AudioClip dropSound;
		private DraggableItem draggableItem;
		private Vector2[] objectResetPositions;
		private int heldObjectIndex;

		protected override void Awake()
		{
			base.Awake();
			// The 200-unit upward offset is added only under mobile control (see
			// DraggableItem.Update), so the object sits above the finger rather than under it.
			draggableItem = new(this, 1, new Vector3(0, 200, 0));

			// These places are taken once, from the prefab's layout, and are restored on every
			// opening.
			objectResetPositions = new Vector2[objectImages.Length];
			for(int i = 0; i < objectImages.Length; i++)
			{
				objectResetPositions[i] = objectImages[i].rectTransform.anchoredPosition;
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			// base.OnEnable has just made skipFirstUpdate true, so this reset runs on every
			// opening.
			if (skipFirstUpdate)
			{
				for (int i = 0; i < objectImages.Length; i++)
				{
					objectImages[i].rectTransform.anchoredPosition = objectResetPositions[i];
				}
			}        

			foreach (Image image in objectImages)
			{
				image.gameObject.SetActive(true);
			}

			audioSource.PlayOneShot(GameHandlers.CommonHandler.magicSplashClip);

			heldObjectIndex = 0;
    
			// Image 0 is held at once, so something is already being dragged before the first
			// Update picks a random image.
			draggableItem.PickUp(objectImages[0].gameObject);

			parentTaskPanelHandler.OnDragBegin(GameHandlers.InputHandler.MouseInputPosition());
    
			if(GameHandlers.InputHandler.controllerType!=ControllerType.Mobile)
			{
				foreach (LocalPlayer player in GameHandlers.PlayerHandler.LocalPlayers)
				{
					player.input.Gamepad.onGamepadConnected.AddListener(OnGamepadConnected);
					player.input.Gamepad.onGamepadDisconnected.AddListener
					(
						OnGamepadDisconnected
					);
					player.input.Gamepad.onGamepadUpdate.AddListener(OnGamepadUpdate);
				}
				canvas.GetComponent<GamepadCursor>().ConnectToTask(this);
			}
		}

		private void OnDisable()
		{
			if (!GameHandlers.PlayerHandler.TestingOnDesktop && GameHandlers.InputHandler.controllerType!=ControllerType.Mobile)
			{
				foreach (LocalPlayer player in GameHandlers.PlayerHandler.LocalPlayers)
				{
					player.input.Gamepad.onGamepadConnected.RemoveListener(OnGamepadConnected);
					player.input.Gamepad.onGamepadDisconnected.RemoveListener(OnGamepadDisconnected);
					player.input.Gamepad.onGamepadUpdate.RemoveListener(OnGamepadUpdate);
				}
			}
		}

		private void Update()
		{
			if(!canvas.enabled)
			{
				return;
			}

			// A gamepad left or right press this frame grabs the neighbouring object, and the rest
			// of the frame is skipped.
			if (GameHandlers.InputHandler.controllerType == ControllerType.Gamepad
				&& GamepadGrabNextObject() != 0)
			{
				return;
			}

			// Runs once per opening, because the flag is cleared at the end of the block.
			if (skipFirstUpdate)
			{
				MathLibrary.RNG.New();
				int firstIndex = MathLibrary.RNG.GetRandomInt
				(
					out ulong rng,
					objectImages.Length
				);

				heldObjectIndex = firstIndex;

				foreach (Image image in objectImages)
				{
					image.gameObject.SetActive(true);
				}

				for (int i = 0; i < objectImages.Length; i++)
				{
					objectImages[i].rectTransform.anchoredPosition = objectResetPositions[i];
				}

				PickUpObjectAtIndex(firstIndex);

				skipFirstUpdate = false;
			}

			Vector2 restrictedPos = draggableItem.Update();

			// There is a 20-unit band below the drop line: with yDropPoint 300, a y of 285 still
			// targets the window, while 275 clears the target.
			if (restrictedPos.y < yDropPoint - 20)
			{
				draggableItem.SetTarget(null);
			}
			else
			{
				draggableItem.SetTarget(parentTaskPanelHandler.ActivePanel);
			}

			if(InputHandler.mouseButtonPressed)
			{
				
				if (draggableItem.target == null)
					return;

				float dist = Vector3.Distance
				(
					draggableItem.target.transform.position,
					draggableItem.target.transform.parent.TransformPoint(restrictedPos)
				);

				const float RELEASE_DISTANCE_DELTA = 100;

				// Update returns zero when nothing is held, so a zero position with a target over
				// 100 units away is not treated as a real drag.
				if
				(
					dist>RELEASE_DISTANCE_DELTA && Mathf.Approximately(restrictedPos.sqrMagnitude, 0)
				)
					return;   

				draggableItem.Position = restrictedPos;
				draggableItem.target.transform.position =
				draggableItem.target.transform.parent.TransformPoint(draggableItem.Position);
			}
			else if (
				draggableItem.target != null && draggableItem.target.activeInHierarchy
			)
			{
				DropObject();

				// Reached only when y is at least yDropPoint - 20. A y exactly on the line, or 20
				// or more above it, is sent to yOffFramePoint; for example, yDropPoint + 10 keeps
				// its y.
				if(
					Mathf.Approximately(restrictedPos.y-yDropPoint, 0)||
					restrictedPos.y >= yDropPoint + 20
				)
				{
					restrictedPos = new Vector2(restrictedPos.x, yOffFramePoint);
				}   

				draggableItem.Position = restrictedPos;
				draggableItem.target.transform.position =
				draggableItem.target.transform.parent.TransformPoint(draggableItem.Position);   

				draggableItem.Reset();
				draggableItem.objectRigid.gravityScale = 0;

				return;
			}

			float releasePoint = draggableItem.IsDragging ? yDropPoint : yOffFramePoint;
			draggableItem.Position = new Vector2(draggableItem.Position.x, -releasePoint);
			draggableItem.target.transform.position =
			draggableItem.target.transform.parent.TransformPoint(draggableItem.Position);
		}

		public void PickUpObjectAtIndex(int index)
		{
			heldObjectIndex = index;

			audioSource.Stop();
			// A random pick-up clip replaces any sound still playing.
			audioSource.PlayOneShot(pickUpSounds[MathLibrary.RNG.GetRandomInt(out ulong _, pickUpSounds.Length)]);
			draggableItem.PickUp(objectImages[heldObjectIndex].gameObject);
			
			parentTaskPanelHandler.OnDragBegin(GameHandlers.InputHandler.MouseInputPosition());
		}

		public void DropObject()
		{
			draggableItem.Release();
		}

		public void OnGamepadConnected()
		{}

		public void OnGamepadDisconnected(bool closingPanel)
		{}

		public void OnGamepadUpdate()
		{
			if (draggableItem.IsDragging)
			{
				return;
			}

			_ = GamepadGrabNextObject();
		}

		/// <summary>
		/// Returns +1 or -1 for the first local player whose latest press was right or left, and 0
		/// otherwise. The index is clamped, so with 3 images and index 2 held, a right press picks
		/// image 2 again and still returns +1.
		/// </summary>
		private int GamepadGrabNextObject()
		{
			const int GRAB_FAILED_CODE = 0;
			foreach (LocalPlayer player in GameHandlers.PlayerHandler.LocalPlayers)
			{
				const string RIGHT = nameof(RIGHT);
				const string LEFT = nameof(LEFT);
				int index =
				player.input.Gamepad.latestDirectionPressed == RIGHT ? 1 :
				player.input.Gamepad.latestDirectionPressed == LEFT ? -1 :
				GRAB_FAILED_CODE;

				if (index == GRAB_FAILED_CODE)
				{
					continue;
				}

				PickUpObjectAtIndex(Mathf.Clamp(heldObjectIndex + index, 0, objectImages.Length - 1));
				return index;
			}

			return GRAB_FAILED_CODE;
		}
}
