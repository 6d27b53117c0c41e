/*
 * Runs a match-striking task. While grabbed, the match follows the mouse, clamped to the frame, or
 * the gamepad cursor when the gamepad was used last. Update checks whether fireCollider is
 * touching matchBoxCollider and stamps the time of each contact. FixedUpdate adds up how far the
 * match moves while a contact is under 0.25 s old, and once that sum reaches 15 it starts a
 * coroutine that lights the torch chosen by targetTorch and hides the match. The same sum drives
 * the looping audio's volume and pitch, and lastFireCollison and startBurnTime are the timing
 * state both loops share.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Handlers.GameHandlers.TaskHandlers;
using Handlers.GameHandlers;

public partial class FixMayanLights : MonoBehaviour, GamepadCursor.IGamepadCursor
{
	/// <summary>
	/// The match's parent RectTransform, not the collider itself, is what gets moved.
	/// </summary>
	[SerializeField] private Collider2D matchCollider, matchBoxCollider;
	[SerializeField] private Image matchHead;
	[SerializeField] private AudioSource fireSource;
	[SerializeField] private Collider2D fireCollider;
	[SerializeField] private Animator fireAnimator;
	[SerializeField] private SfxGroup sfx;
	/// <summary>
	/// Passed to the animator's "Light" integer when the torch lights; it is set from outside
	/// because it is not serialized.
	/// </summary>
	[System.NonSerialized] public int targetTorch;

	[Header("Gamepad")]
	[SerializeField] private GamepadCursor gamepadCursor;
	[SerializeField] private TaskPanelHandler parentTaskPanelHandler;

	private Canvas canvas;
	private RectTransform mainFrame;
	private bool matchGrabbed;
	private RectTransform matchRect;
	private AudioSource audioSource;
	private Vector3 matchPos;
	private bool matchLit;
	private Vector3 oldMatchPos;
	private float totalMatchSpeed;
	/// <summary>
	/// lastFireCollison holds the time of the latest contact with fireCollider; startBurnTime is
	/// pushed forward to now whenever contact has lapsed for 0.25 s.
	/// </summary>
	private float lastFireCollison, startBurnTime;
	private bool burning;

	private void Awake()
	{
		mainFrame = transform.GetChild(0).GetComponent<RectTransform>();
		matchRect = matchCollider.transform.parent.GetComponent<RectTransform>();
		// Seeds the per-step distance so the first FixedUpdate does not count the whole offset
		// from the origin.
		oldMatchPos = matchRect.position;
		audioSource = GetComponent<AudioSource>();
	}

	private void OnEnable()
	{
		EventTrigger trigger = matchCollider.GetComponent<EventTrigger>();

		// Clearing first keeps repeated enables from stacking duplicate entries.
		trigger.triggers.Clear();

		EventTrigger.Entry pointerDown = new EventTrigger.Entry();
		pointerDown.eventID = EventTriggerType.PointerDown;
		pointerDown.callback.AddListener((eventData) =>
		{
		});
		trigger.triggers.Add(pointerDown);

		EventTrigger.Entry pointerUp = new EventTrigger.Entry();
		pointerUp.eventID = EventTriggerType.PointerUp;
		pointerUp.callback.AddListener((eventData) =>
		{
		});
		trigger.triggers.Add(pointerUp);

		if (trigger)
		{
			if (matchGrabbed)
				ChangeMatchGrabbedState(false);
		}
	}

	private void OnDisable()
	{
		ChangeMatchGrabbedState(true);
	}

	private void Update()
	{
		if (matchGrabbed)
		{
			// matchPos keeps the last dragged point, so hiding the match later offsets it from
			// here.
			var _mousePos2D = ClampedDrag(MousePosition.position);
			matchRect.position = _mousePos2D;
			matchPos = _mousePos2D;
		}

		InputDevice lastInputDevice = ControlManager.Instance.lastInputDevice;
		if (gamepadCursor.isActiveAndEnabled && lastInputDevice == InputDevice.Gamepad)
		{
			// This treats the cursor's anchoredPosition as a screen point relative to matchRect.
			// Because it runs after the mouse branch, it overrides that branch's position in the
			// same frame.
			RectTransformUtility.ScreenPointToWorldPointInRectangle(matchRect, gamepadCursor.cursorMain.anchoredPosition, Camera.main, out Vector3 worldPos);
			matchRect.position = worldPos;
		}

		if (fireCollider.IsTouching(matchBoxCollider))
		{
			// A one-slot array takes at most one contact. If none is returned, the slot's collider
			// is null and the else branch runs.
			ContactPoint2D[] contacts = new ContactPoint2D[1];
			matchBoxCollider.GetContacts(contacts);
			foreach (ContactPoint2D p in contacts)
			{
				if (p.collider == fireCollider)
				{
					// Contact after a gap of 0.25 s or more starts a fresh stroke by resetting the
					// sum and both times. Contact within the window only refreshes the time and
					// starts the sound once.
					if (Time.time - lastFireCollison >= 0.25f)
					{
						totalMatchSpeed = 0;
						lastFireCollison = Time.time;
						startBurnTime = Time.time;
					}
					else
					{
						lastFireCollison = Time.time;
						if (!burning)
						{
							audioSource.Play();
							burning = true;
						}
					}
				}
				else
				{
					if (Time.time - lastFireCollison >= 0.25f)
					{
						totalMatchSpeed = 0;
						startBurnTime = Time.time;
					}
				}
			}
		}
		else
		{
			// With no contact, once 0.25 s has passed the sum is cleared and startBurnTime keeps
			// moving to now.
			if (Time.time - lastFireCollison >= 0.25f)
			{
				totalMatchSpeed = 0;
				startBurnTime = Time.time;
			}
		}
	}

	private void FixedUpdate()
	{
		if (Time.time - lastFireCollison < 0.25f)
		{
			// Example: moving 3 units each physics step during contact adds 3, 6, 9, 12, 15, so
			// the fifth step lights the match. The sum is capped at 100.
			totalMatchSpeed += Vector3.Distance(matchRect.position, oldMatchPos);
			totalMatchSpeed = Mathf.Clamp(totalMatchSpeed, 0, 100);
		}

		if (totalMatchSpeed >= 15 && !matchLit)
		{
			Debug.Log("LIGHT THAT TORCH");
			matchLit = true;
			LightWithDelay();
		}
		else if (Time.time - startBurnTime >= 2 && matchLit)
		{
			// This is reached only while lit and after 2 s since startBurnTime, which stays fixed
			// only while contacts keep arriving less than 0.25 s apart.
			Debug.Log("PUT THE FIRE OUT");
			matchHead.color = Color.white;
			matchPos.x += 120;
			matchPos.y += 100;
			matchRect.localScale = Vector3.zero;
			matchRect.position = matchPos;
			matchLit = false;
		}

		// Example: a sum of 40 gives volume 0.5 and pitch 0.8. Pitch is capped at 2 once the sum
		// reaches 100.
		audioSource.volume = totalMatchSpeed / 80;
		audioSource.pitch = Mathf.Clamp(totalMatchSpeed / 50, 0, 2);
		// Stored after use, so the next step measures only its own movement.
		oldMatchPos = matchRect.position;

		// The looping sound stops 0.25 s after the last contact.
		if (Time.time - lastFireCollison >= 0.25f && burning)
		{
			audioSource.Stop();
			burning = false;
		}
	}

	public void ChangeMatchGrabbedState(bool grabbed)
	{
		matchGrabbed = grabbed;
	}

	private Vector2 ClampedDrag(Vector2 pos)
	{
		matchCollider.isTrigger = true;

		Vector3 worldPos;
		// Uses the player canvas's camera when one is set, otherwise the main camera.
		if (parentTaskPanelHandler.TaskRoom.PlayerCanvas.worldCamera == null)
			RectTransformUtility.ScreenPointToWorldPointInRectangle(mainFrame, pos, Camera.main, out worldPos);
		else
			RectTransformUtility.ScreenPointToWorldPointInRectangle(mainFrame, pos, parentTaskPanelHandler.TaskRoom.PlayerCanvas.worldCamera, out worldPos);

		Rect _rect = new Rect();

		// Example: a frame at (500,300) with rect min (-200,-150) and size (400,300) clamps x to
		// 300..700 and y to 150..450.
		_rect.min = mainFrame.rect.min + (Vector2)mainFrame.position;
		_rect.max = mainFrame.rect.min + (Vector2)mainFrame.position + mainFrame.rect.size;

		float x = worldPos.x;
		x = Mathf.Clamp(x, _rect.min.x, _rect.max.x);

		float y = worldPos.y;
		y = Mathf.Clamp(y, _rect.min.y, _rect.max.y);

		matchCollider.isTrigger = false;

		return new Vector2(x, y);
	}

	private void LightWithDelay(float delay = 0)
	{
		StartCoroutine(CoLightWithDelay(delay));
	}

	private IEnumerator CoLightWithDelay(float delay = 0)
	{
		// With the default delay of 0, the lighting still happens when the coroutine resumes on a
		// later frame.
		yield return new WaitForSeconds(delay);

		// targetTorch picks which torch the animator lights.
		fireAnimator.SetInteger("Light", targetTorch);
		fireSource.Play();
		matchHead.color = Color.white;
		// Shrinking the match to zero and offsetting it by (120, 100) hides it after lighting;
		// matchLit stays true until the put-out branch clears it.
		matchPos.x += 120;
		matchPos.y += 100;
		matchRect.localScale = Vector3.zero;
		matchRect.position = matchPos;
		matchLit = true;
	}

	public void ClosePanel()
	{
		// TaskFinished is a coroutine on the handler but runs on this object.
		StartCoroutine(parentTaskPanelHandler.TaskFinished());
	}

	public void OpenPanel(int index)
	{
		// The canvas is looked up once, on the first open.
		if (canvas == null)
			canvas = gameObject.GetComponentInChildren<Canvas>();

		canvas.sortingLayerName = "TaskPanelLayer";
		canvas.overrideSorting = true;
		// index sets this panel's stacking order on the task panel layer.
		canvas.sortingOrder = index;
	}

	public void OnGamepadConnected()
	{
		// Selecting the panel and showing a reset cursor gives gamepad input a starting point.
		EventSystem.current.SetSelectedGameObject(gameObject);
		gamepadCursor.gameObject.SetActive(true);
		gamepadCursor.ResetCursorPosition();
	}

	public void OnGamepadDisconnected(bool closingPanel)
	{
		gamepadCursor.gameObject.SetActive(false);
	}

}
