/*
 * Drag-and-drop battery task. PickUpBattery and ReleaseBattery only toggle a flag. While it is
 * set, Update moves the battery each frame to the pointer, converted into its parent's local
 * space, offset, optionally moved into CameraPos space, and clamped to the frame. HitTarget marks
 * the task done and closes the panel a second later. The battery's trigger contact then plays a
 * sound and may broadcast completion. The gamepad callbacks swap between the system cursor and the
 * gamepad cursor and register the battery as an item the gamepad cursor can grab.
 */
using Managers.GameManagers;
using Handlers.GameHandlers.PlayerHandlers;
using static Prefabs.UI.Task_Panels.Common.TaskPanelRepository;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Prefabs.UI.Task_Panels.Common;
using type = Game.type;

namespace Prefabs.UI.Task_Panels
{
	public class GetBattery2_IO : TaskPanel, GamepadCursor.IGamepadCursor, GamepadCursor.IGamepadCursorUpdate
	{
		[SerializeField] private Canvas canvas;
		[SerializeField] private float padding;
		[SerializeField] private RectTransform mainFrame;
		
		/// <summary>
		/// Offsets added to the pointer in mouse mode. They start at zero and are set by HitTarget
		/// to the battery's anchored position at the hit.
		/// </summary>
		private float posX;
		private float posY;
		private bool draggingBattery = false;
		private RectTransform dragItemRct;
		
		[SerializeField] private GameObject battery;
		[SerializeField] private GameObject pouchBlack;
		[SerializeField] private GameObject pouch;
		[SerializeField] private GameObject batteryAnchor;
		
		[SerializeField] private Transform targetAnchor;

		[SerializeField] private GamepadCursor gamepadCursor;
		/// <summary>The camera space the dragged battery's position is put in; none keeps the canvas space.</summary>
		[SerializeField] private Transform CameraPos;
		EdgeCollider2D pouchCollider;
		Rigidbody2D batteryBody;
		Vector2 homePos;
		
		protected override void Awake()
		{
			base.Awake();
			batteryBody = battery.GetComponent<Rigidbody2D>();
			pouchCollider = pouch.GetComponent<EdgeCollider2D>();
		}

		protected override void OnEnable()
		{
			// Cached before base.OnEnable, so the drag target is known before the rest of the
			// setup.
			dragItemRct = battery.GetComponent<RectTransform>();
			base.OnEnable();

			controller = GameManager.instance.localPlayerController;
	
			battery.SetActive(true);

			// Putting the battery back at its anchor and zeroing its velocity stops motion left
			// over from a previous opening from carrying into this one.
			battery.transform.position = batteryAnchor.transform.position;
			batteryBody.velocity = new Vector2(0,0);
			
			
			if (controller)
			{
				if (GameManager.gameType == type.party)
				{
					if (controller.isMainPlayer)
					{
						GameManager.instance.mGameAnalytics.СompleteTask(TaskType.TASK_TYPE_BATTERY);
					}
                
					ActiveAuraIcon.SetActive(false);

					controller.SetDefaultAuraColor();
				}
			}
		}
		
		void OnDisable()
		{
			if (isDone) 
			{
				if (controller.isMainPlayer) {
					GameManager.instance.mGameAnalytics.СompleteTask(TaskType.TASK_TYPE_BATTERY);
					NotificationManager.Singleton.PostNotification("Task" + numberInList + "Done");
					StopHighlight();
				}
			}
		}

		void Update()
		{
			// we need to determine if items are being dragged
			if (draggingBattery)
			{
				RectTransform parent = dragItemRct.parent.GetComponent<RectTransform>();
				// The pointer is read from the mouse and mapped through the canvas camera into the
				// battery parent's rectangle.
				RectTransformUtility.ScreenPointToLocalPointInRectangle(parent, Mouse.current.position.ReadValue() , canvas.worldCamera, out Vector2 pos);
				
				if (GamepadCursor.cursorVisible || Cursor.visible)
					Cursor.visible = false;

				// When we release, we check to see if our object is overlapping with a target
				// then we parent it to that target so that it snaps in place
				
				RectTransform rct = GameObject.Find(dragItemRct.name).GetComponent<RectTransform>();
			
				// convert our mouse position into our tablet's transform space
				Vector2 newPos = new Vector2(pos.x + posX - (padding * 2), pos.y + posY);
				// Gamepad mode ignores the stored offsets and adds padding on both axes. With pos
				// (100, 50), zero offsets and padding 10, mouse mode gives (80, 50) and gamepad
				// mode gives (110, 60).
				if(InputManager.selectInput == InputManager.control.GAMEPAD) newPos = new Vector2(pos.x + padding, pos.y + padding);
				if (CameraPos != null) newPos = CameraPos.InverseTransformPoint(new Vector3(newPos.x, newPos.y, 0f));
				// clamp it so the object cannot be dragged outside our tablet
				Vector2 clamped = ClampedDrag(new Vector3(newPos.x, newPos.y, mainFrame.localPosition.z));

				// The final position sits 0.2 units below the clamped point.
				rct.anchoredPosition = new Vector2(clamped.x, clamped.y - 0.2f);

			}
		}

		/// <summary>
		/// Clamps each axis to half the frame's size and keeps the sign; gamepad mode allows 1.3
		/// times as far. For a 400-wide frame, x = -300 becomes -200 with the mouse and stays -260
		/// with a gamepad. z passes through and is dropped by the Vector2 return.
		/// </summary>
		private Vector2 ClampedDrag(Vector3 pos)
		{
			if (InputManager.selectInput == InputManager.control.GAMEPAD)
			{
				// x
				if (Mathf.Abs(pos.x) > mainFrame.rect.width * 1.3f / 2f)
				{
					bool isNegativeX = pos.x < 0;

					pos.x = mainFrame.rect.width * 1.3f / 2f;

					if (isNegativeX)
					{
						pos.x *= -1f;
					}
				}
				
				// y
				if (Mathf.Abs(pos.y) > mainFrame.rect.height * 1.3f / 2f)
				{
					bool isNegativeY = pos.y < 0;

					pos.y = mainFrame.rect.height * 1.3f / 2f;

					if (isNegativeY)
					{
						pos.y *= -1f;
					}
				}
			}
			else
			{
				if(Mathf.Abs(pos.x) > this.mainFrame.rect.width / 2f) 
				{
					// check if it's negative first
					bool isNegativeX = pos.x < 0;

					pos.x = this.mainFrame.rect.width / 2f;

					if(isNegativeX)
						pos.x *= -1f;
				}


				if (Mathf.Abs(pos.y) > this.mainFrame.rect.height / 2f)
				{
					// check if it's negative first
					bool isNegativeY = pos.y < 0;

					pos.y = this.mainFrame.rect.height / 2f;

					// invert the value if negative
					if(isNegativeY)
						pos.y *= -1f;
				}
			}


			return pos;
		}

		
		/// <summary>
		/// Only starts the drag; Update does all the moving while the flag is set.
		/// </summary>
		public void PickUpBattery(GameObject item)
		{
			GameObject itemGameObject = GameObject.Find(item.name);

			draggingBattery = true;
		}

		public void ReleaseBattery(GameObject item)
		{
			GameObject itemGameObject = GameObject.Find(item.name);
			draggingBattery = false;
		}

		public void HitTarget()
		{
			// Saving the battery's position here changes the mouse-mode offset used by any later
			// drag in Update.
			posX = dragItemRct.anchoredPosition.x;
			posY = dragItemRct.anchoredPosition.y;
			isDone = true;
			if (GameManager.instance.localPlayerController.isMainPlayer)
				GameManager.instance.mGameAnalytics.СompleteTask(TaskType.TASK_TYPE_BATTERY);
			// The battery in the pouch: a moment later the task completes and the panel closes (its notice goes out on closing).
			StartCoroutine(Done(1f));
		}

		void OnTriggerEnter2D(Collider2D collider){
			// Contact makes a sound only after HitTarget has set isDone. Only the main player with
			// taskReport set broadcasts "BatteryDone" to the other players.
			if(collider.CompareTag("Battery") && isDone){
				SFX.PlayImmediate(SFX.SFX2);
				if (GameManager.instance.localPlayerController.isMainPlayer)
					if (GameManager.instance.localPlayerController.taskReport)
						BroadcastController.instance.SendMethodToPlayers("BatteryDone");

			}
		}

		public void OnGamepadConnected()
		{
			InputManager.SwitchControlDisplay(InputManager.control.GAMEPAD);

			// The gamepad cursor is shown only while the task is unfinished, but the battery is
			// registered as an item at index 0 either way.
			if (!isDone)
			{
				Cursor.visible = false;
				GamepadCursor.ShowCursor();
			}

			gamepadCursor.AddItem(battery.GetComponent<RectTransform>(), 0);
		}

		public void OnGamepadDisconnected(bool closingPanel)
		{
			InputManager.SwitchControlDisplay(InputManager.control.MOUSE);
			// When the panel is closing, the system cursor stays hidden and only the gamepad
			// cursor is removed.
			if (canvas != null && !closingPanel)
				Cursor.visible = true;
			GamepadCursor.HideCursor();
			gamepadCursor.RemoveCursor(battery.GetComponent<RectTransform>());
		}

		public void OnGamepadUpdate()
		{
		}
	}
}
