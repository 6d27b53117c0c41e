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
	}

	private void ExtractLeftAndRightSelectables()
	{
	}

	private void OnEnable()
	{
	}

	public void OnSelect(BaseEventData eventData)
	{
	}

	public void OnDeselect(BaseEventData eventData)
	{
	}

	/// <summary>
	/// Unlike the other Unity messages here, this one is public, so other code can call it too.
	/// </summary>
	public void OnDisable()
	{
	}

	private void AddInputActions()
	{
	}

	private void RemoveInputActions()
	{
	}

	private void DpadPressed(InputAction.CallbackContext context)
	{
	}

	/// <summary>
	/// As an IEnumerator this does nothing unless it is passed to StartCoroutine.
	/// </summary>
	private IEnumerator SelectAfterDpadPressed(GameObject nextObject)
	{
		return null;
	}

	private void JoyStickPressed(InputAction.CallbackContext context)
	{
	}

	/// <summary>
	/// Like SelectAfterDpadPressed, it runs only when started as a coroutine.
	/// </summary>
	private IEnumerator SelectAfterJoystickPressed(GameObject nextObject)
	{
		return null;
	}

	private void EastButtonPressed(InputAction.CallbackContext context)
	{
	}

	private void SouthButtonPressed(InputAction.CallbackContext context)
	{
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
