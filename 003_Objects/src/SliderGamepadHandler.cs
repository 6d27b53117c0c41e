using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.UI;

/// <summary>
/// The EventSystem only sends OnSelect and OnDeselect to objects it can select.
/// </summary>
public class SliderGamepadHandler : MonoBehaviour, ISelectHandler, IEventSystemHandler, IDeselectHandler
{
	private void Awake()
	{
		slider = GetComponent<Slider>();
		if (sliderText != null)
			normalTextColor = sliderText.color;
		ExtractLeftAndRightSelectables();
	}

	private void ExtractLeftAndRightSelectables()
	{
		// Left and right move the slider, not the selection: the neighbours are kept for the buttons that leave it.
		if (slider == null)
			return;
		Navigation navigation = slider.navigation;
		leftSelectable = navigation.selectOnLeft;
		rightSelectable = navigation.selectOnRight;
		navigation.selectOnLeft = null;
		navigation.selectOnRight = null;
		slider.navigation = navigation;
	}

	private void OnEnable()
	{
		inputModule = EventSystem.current != null ? EventSystem.current.currentInputModule as InputSystemUIInputModule : null;
	}

	public void OnSelect(BaseEventData eventData)
	{
		// Selected by the south button's press, the slider waits for its release before taking it.
		releasedAfterSelecting = Gamepad.current == null || !Gamepad.current.buttonSouth.isPressed;
		if (sliderText != null)
			sliderText.color = InputManager.HasInstance ? InputManager.Instance.selectedFillColor : normalTextColor;
		AddInputActions();
	}

	public void OnDeselect(BaseEventData eventData)
	{
		if (sliderText != null)
			sliderText.color = normalTextColor;
		RemoveInputActions();
	}

	/// <summary>
	/// Unlike the other Unity messages here, this one is public, so other code can call it too.
	/// </summary>
	public void OnDisable()
	{
		if (sliderText != null)
			sliderText.color = normalTextColor;
		RemoveInputActions();
	}

	private void AddInputActions()
	{
		RemoveInputActions();
		dpadAction = new InputAction("Dpad", InputActionType.Value, "<Gamepad>/dpad");
		lJoystickAction = new InputAction("LStick", InputActionType.Value, "<Gamepad>/leftStick");
		eastButtonAction = new InputAction("East", InputActionType.Button, "<Gamepad>/buttonEast");
		southButtonAction = new InputAction("South", InputActionType.Button, "<Gamepad>/buttonSouth");
		dpadAction.performed += DpadPressed;
		lJoystickAction.performed += JoyStickPressed;
		eastButtonAction.performed += EastButtonPressed;
		southButtonAction.performed += SouthButtonPressed;
		// The press of the button that selected the slider ends before the slider takes the button.
		southButtonAction.canceled += _ => releasedAfterSelecting = true;
		dpadAction.Enable();
		lJoystickAction.Enable();
		eastButtonAction.Enable();
		southButtonAction.Enable();
	}

	private void RemoveInputActions()
	{
		foreach (InputAction action in new[] { dpadAction, lJoystickAction, eastButtonAction, southButtonAction })
			action?.Disable();
		dpadAction = lJoystickAction = eastButtonAction = southButtonAction = null;
	}

	private void DpadPressed(InputAction.CallbackContext context)
	{
		GameObject next = Step(context.ReadValue<Vector2>());
		if (next != null)
			StartCoroutine(SelectAfterDpadPressed(next));
	}

	/// <summary>
	/// As an IEnumerator this does nothing unless it is passed to StartCoroutine.
	/// </summary>
	private IEnumerator SelectAfterDpadPressed(GameObject nextObject)
	{
		// The selection moves on the next frame, once this slider let go of the press.
		yield return null;
		if (EventSystem.current != null)
			EventSystem.current.SetSelectedGameObject(nextObject);
	}

	private void JoyStickPressed(InputAction.CallbackContext context)
	{
		Vector2 direction = context.ReadValue<Vector2>();
		if (direction.magnitude < 0.5f)
			return;
		GameObject next = Step(direction);
		if (next != null)
			StartCoroutine(SelectAfterJoystickPressed(next));
	}

	/// <summary>
	/// Like SelectAfterDpadPressed, it runs only when started as a coroutine.
	/// </summary>
	private IEnumerator SelectAfterJoystickPressed(GameObject nextObject)
	{
		yield return null;
		if (EventSystem.current != null)
			EventSystem.current.SetSelectedGameObject(nextObject);
	}

	private void EastButtonPressed(InputAction.CallbackContext context)
	{
		// Back: to the selectable on the slider's left.
		if (leftSelectable != null && EventSystem.current != null)
			EventSystem.current.SetSelectedGameObject(leftSelectable.gameObject);
	}

	private void SouthButtonPressed(InputAction.CallbackContext context)
	{
		// Confirm: on to the selectable on the slider's right (not with the press that selected the slider).
		if (!releasedAfterSelecting)
			return;
		if (rightSelectable != null && EventSystem.current != null)
			EventSystem.current.SetSelectedGameObject(rightSelectable.gameObject);
	}

	/// <summary>
	/// Left and right step the slider by a tenth of its range (one, for whole numbers); up and down answer the
	/// selectable there (null: none, or a sideways step).
	/// </summary>
	private GameObject Step(Vector2 direction)
	{
		if (slider == null || direction == Vector2.zero)
			return null;
		if (Mathf.Abs(direction.x) >= Mathf.Abs(direction.y))
		{
			float step = slider.wholeNumbers ? 1f : (slider.maxValue - slider.minValue) / 10f;
			slider.value += Mathf.Sign(direction.x) * step;
			return null;
		}
		Selectable next = direction.y > 0 ? slider.navigation.selectOnUp : slider.navigation.selectOnDown;
		return next != null ? next.gameObject : null;
	}

	private bool releasedAfterSelecting;
	private Color normalTextColor;
	private Slider slider;
	private Selectable rightSelectable;
	private Selectable leftSelectable;
	private InputAction dpadAction;
	private InputAction lJoystickAction;
	private InputAction eastButtonAction;
	private InputAction southButtonAction;
	/// <summary>
	/// Not serialized, so it is null until assigned at runtime.
	/// </summary>
	private InputSystemUIInputModule inputModule;
	[SerializeField]
	private Graphic sliderText;
}
