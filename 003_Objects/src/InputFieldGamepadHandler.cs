/*
 * Hands gamepad navigation off from a TextMeshPro input field to neighbouring selectables.
 * Selecting the field, or enabling it while it is still selected, subscribes its handlers to five
 * actions looked up by name in T1Input.inputAsset and enables them. Deselecting it, or disabling
 * it while it is selected, unsubscribes and disables them. A D-pad press moves the selection up or
 * down, and a rightward stick push moves it right, to the last active entry in the matching
 * serialized list; the switch happens in a coroutine after the next fixed update. The East button
 * clears the selection unless ignoreBackAction is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

public class InputFieldGamepadHandler : MonoBehaviour, ISelectHandler, IDeselectHandler
{
	private Color normalColor;
	private TMP_InputField inputField;
	private Image image;

	private InputAction dpadAction;
	private InputAction lJoystickAction;
	private InputAction eastButtonAction;
	private InputAction northButtonAction;
	private InputAction southButtonAction;

	/// <summary>
	/// Set true only by a select made while T1Input.Device is Gamepad, and reset on deselect; the
	/// D-pad, stick and East handlers do nothing while it is false.
	/// </summary>
	private bool releasedAfterSelecting;

	private Selectable thisSelectable;

	[Header("Ignore back action being called when the East/Cancel Button is Clicked")]
	[SerializeField]
	private bool ignoreBackAction = false;

	/// <summary>
	/// Each list is scanned from its last entry to its first, so the last active entry wins; e.g.
	/// for [A, B, C] with C inactive, B is chosen.
	/// </summary>
	[Header("If any surrounding objects may be disabled at runtime, use these lists")]
	[SerializeField]
	private List<Selectable> possibleObjectsOnUp;
	[SerializeField]
	private List<Selectable> possibleObjectsOnDown;
	[SerializeField]
	private List<Selectable> possibleObjectsOnLeft;
	[SerializeField]
	private List<Selectable> possibleObjectsOnRight;

	private void Awake()
	{
		inputField = GetComponent<TMP_InputField>();
		image = GetComponent<Image>();

		thisSelectable = GetComponent<Selectable>();
        // Actions are found by name in the shared asset; FindAction returns null when no action
        // has that name.
        dpadAction = T1Input.inputAsset.FindAction("D-Pad");
		lJoystickAction = T1Input.inputAsset.FindAction("L-Joystick");
		eastButtonAction = T1Input.inputAsset.FindAction("GamepadEastButton");
		northButtonAction = T1Input.inputAsset.FindAction("GamepadNorthButton");
		southButtonAction = T1Input.inputAsset.FindAction("GamepadSouthButton");

		releasedAfterSelecting = false;
	}

	private void OnEnable()
	{
		// Re-subscribes when the field is enabled again while still selected, matching the
		// unsubscribe done in OnDisable.
		if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
			ExecuteOnSelect();
	}

	public void OnSelect(BaseEventData eventData)
	{
		ExecuteOnSelect();
	}

	private void ExecuteOnSelect()
	{
		releasedAfterSelecting = false;

		AddInputActions();

		// A select made by mouse or keyboard leaves the flag false, so the handlers stay
		// subscribed but inert.
		if (T1Input.Device == T1Input.CurrentDevice.Gamepad)
			releasedAfterSelecting = true;
	}

	public void OnDeselect(BaseEventData eventData)
	{
		ExecuteOnDeselect();
	}

	/// <summary>
	/// Disabling the selected field must unsubscribe too, or the shared actions would keep calling
	/// into an inactive object. A field that is not selected holds none of them, and leaves them to
	/// the field that does.
	/// </summary>
	public void OnDisable()
	{
		if (EventSystem.current == null || EventSystem.current.currentSelectedGameObject == gameObject)
			ExecuteOnDeselect();
	}

	private void ExecuteOnDeselect()
	{
		RemoveInputActions();

		releasedAfterSelecting = false;
	}

	private void AddInputActions()
	{
		// Subscriptions added here are removed one for one in RemoveInputActions, so each select
		// needs a matching deselect or disable.
		dpadAction.performed += DpadPressed;
		lJoystickAction.performed += JoyStickPressed;
		eastButtonAction.performed += EastButtonPressed;
		northButtonAction.performed += NorthButtonPressed;
		southButtonAction.performed += SouthButtonPressed;

		// Callbacks on performed only fire while the action is enabled.
		dpadAction.Enable();
		lJoystickAction.Enable();
		eastButtonAction.Enable();
		northButtonAction.Enable();
		southButtonAction.Enable();
	}

	private void RemoveInputActions()
	{
		dpadAction.performed -= DpadPressed;
		lJoystickAction.performed -= JoyStickPressed;
		eastButtonAction.performed -= EastButtonPressed;
		northButtonAction.performed -= NorthButtonPressed;
		southButtonAction.performed -= SouthButtonPressed;

		// These actions come from the shared T1Input.inputAsset, so disabling them here disables
		// them for every listener of that asset.
		dpadAction.Disable();
		lJoystickAction.Disable();
		eastButtonAction.Disable();
		northButtonAction.Disable();
		southButtonAction.Disable();
	}

	private void DpadPressed(InputAction.CallbackContext context)
	{
		// Vertical moves are handled only after a gamepad select and while
		// T1Input.voiceChatUI.InputValueIsActive is true.
		if (releasedAfterSelecting && T1Input.voiceChatUI.InputValueIsActive)
		{
			// Only the vertical component is read; y of zero leaves nextObject null.
			float y = context.ReadValue<Vector2>().y;

            GameObject nextObject = null;

            // This null check on possibleObjectsOnUp guards both the up and the down search.
            if (possibleObjectsOnUp != null)
            {
				if (y > 0)
				{ //up
					for (int i = possibleObjectsOnUp.Count - 1; i >= 0; i--)
					{
						if (possibleObjectsOnUp[i].gameObject.activeInHierarchy)
						{
							nextObject = possibleObjectsOnUp[i].gameObject;
							break;
						}
					}
				}
				else if (y < 0)
				{ //down
					for (int i = possibleObjectsOnDown.Count - 1; i >= 0; i--)
					{
						if (possibleObjectsOnDown[i].gameObject.activeInHierarchy)
						{
							nextObject = possibleObjectsOnDown[i].gameObject;
							break;
						}
					}
				}
			}

			// The sound plays on every gated press, even when no neighbour was found.
			SoundManager.Get.PlayUISound(UISound.UI1, Camera.main.transform);

			// With nextObject null the coroutine still runs and only clears the selection.
			StartCoroutine(SelectAfterDpadPressed(nextObject));
		}
    }

	private IEnumerator SelectAfterDpadPressed(GameObject nextObject)
    {
		// The selection change happens after the next fixed update rather than inside the input
		// callback.
		yield return new WaitForFixedUpdate();

		// Both branches clear the selection, which raises OnDeselect on this field and so
		// unsubscribes it and resets releasedAfterSelecting.
		StandaloneInputModule standaloneInputModule = EventSystem.current.currentInputModule as StandaloneInputModule;

		if (standaloneInputModule != null)
			EventSystem.current.SetSelectedGameObject(null);
		else
        {
			EventSystem.current.SetSelectedGameObject(null);
			releasedAfterSelecting = false;
		}

		if (nextObject != null)
			EventSystem.current.SetSelectedGameObject(nextObject, new BaseEventData(EventSystem.current));
		else if (standaloneInputModule != null)
			releasedAfterSelecting = false;
	}

	private void JoyStickPressed(InputAction.CallbackContext context)
	{
		if (releasedAfterSelecting && T1Input.voiceChatUI.InputValueIsActive)
		{
			Vector2 lsJoystick = context.ReadValue<Vector2>();

			GameObject nextObject = null;

            if (possibleObjectsOnRight != null)
            {
				// Only a rightward push with x of at least 0.25 counts; e.g. x = 0.2 or any
				// leftward push does nothing.
				if (lsJoystick.x >= 0.25f)
				{ //right
					for (int i = possibleObjectsOnRight.Count - 1; i >= 0; i--)
					{
						if (possibleObjectsOnRight[i].gameObject.activeInHierarchy)
						{
							nextObject = possibleObjectsOnRight[i].gameObject;
							break;
						}
					}
				}
			}

            if (nextObject != null)
            {
				// Unlike the D-pad, no sound plays and no coroutine starts when no target was
				// found.
				SoundManager.Get.PlayUISound(UISound.UI1, Camera.main.transform);

				StartCoroutine(SelectAfterJoystickPressed(nextObject));
			}
		}
	}

	private IEnumerator SelectAfterJoystickPressed(GameObject nextObject)
	{
		yield return new WaitForFixedUpdate();

		// Follows the same clear-then-select sequence as SelectAfterDpadPressed.
		StandaloneInputModule standaloneInputModule = EventSystem.current.currentInputModule as StandaloneInputModule;

		if(standaloneInputModule != null)
			EventSystem.current.SetSelectedGameObject(null);
		else
		{
			EventSystem.current.SetSelectedGameObject(null);
			releasedAfterSelecting = false;
		}

		if(nextObject != null)
			EventSystem.current.SetSelectedGameObject(nextObject, new BaseEventData(EventSystem.current));
		else if (standaloneInputModule != null)
			releasedAfterSelecting = false;
	}

	private void EastButtonPressed(InputAction.CallbackContext context)
	{
		if (releasedAfterSelecting)
		{
			if(!ignoreBackAction)
			{
				SoundManager.Get.PlayUISound(UISound.UI2, Camera.main.transform);

				StandaloneInputModule standaloneInputModule = EventSystem.current.currentInputModule as StandaloneInputModule;

				// The selection is cleared only when a StandaloneInputModule is active and this
				// field is still selected; otherwise only the sound plays.
				if (standaloneInputModule != null && EventSystem.current.currentSelectedGameObject == gameObject)
				{
					EventSystem.current.SetSelectedGameObject(null);

					releasedAfterSelecting = false;
				}
			}
		}
	}

	private void NorthButtonPressed(InputAction.CallbackContext context)
	{

	}

	private void SouthButtonPressed(InputAction.CallbackContext context)
	{
	}
}
