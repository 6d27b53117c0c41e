/*
 * Connects the map's left and right arrows to right-stick input and to mouse selections near the
 * arrows, forwarding each step to the input handler's ArrowClicked. Arrow button clicks and stick
 * presses both run AfterRJoystickPressed, which sets releasedAfterSelecting; ChangeMap ignores
 * input until that flag is set. The stick listener is added on enable only when a gamepad is
 * connected, and it is removed on disable. Default arrow colours are captured in Awake and
 * restored on every enable.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class GamepadMapScrollHelper : MonoBehaviour, ISelectHandler, IEventSystemHandler, IDeselectHandler
{
	[SerializeField]
	private Image leftArrow;

	[SerializeField]
	private Image rightArrow;

	[SerializeField]
	private Button leftArrowButton;

	[SerializeField]
	private Button rightArrowButton;

	[SerializeField]
	private bool oneStep;

	private Color defaultColorLeft;

	private Color defaultColorRight;

	/// <summary>
	/// Gates ChangeMap; it is set one frame after an arrow step finishes.
	/// </summary>
	private bool releasedAfterSelecting;

	private bool movedMap;

	private InputAction rJoystickAction;

	private void Awake()
	{
		this.defaultColorLeft = this.leftArrow.color;
		this.defaultColorRight = this.rightArrow.color;
	}

	private void Start()
	{
		this.leftArrowButton.onClick.AddListener(delegate ()
		{
			this.StartCoroutine(this.AfterRJoystickPressed(false));
		});
		this.rightArrowButton.onClick.AddListener(delegate ()
		{
			this.StartCoroutine(this.AfterRJoystickPressed(true));
		});
	}

	/// <summary>
	/// Acts only when the current unit uses the mouse and the pointer lies strictly inside the
	/// rectangle bounded by the four literals. A pointer within 100 units of an arrow counts as a
	/// click on it. If both arrows are in range, nearRight is true and the step goes right.
	/// </summary>
	private void ExecuteOnSelect()
	{
		if (Mouse.current != null)
		{
			if (ControlsManager.Instance.InputHandler.CurrentUnit.usingMouse && Mouse.current.position.x.ReadValue() < 1591f && Mouse.current.position.y.ReadValue() < 911f && Mouse.current.position.x.ReadValue() > 333f && Mouse.current.position.y.ReadValue() > 226f)
			{
				Vector2 mousePosition = Mouse.current.position.ReadValue();
				bool nearRight = Vector2.Distance(mousePosition, this.rightArrow.transform.position) <= 100f;
				bool nearLeft = Vector2.Distance(mousePosition, this.leftArrow.transform.position) <= 100f;
				if (nearRight || nearLeft)
				{
					ControlsManager.Instance.InputHandler.InputHandlerNavigation.ArrowClicked(nearRight, true);
				}
			}
		}
	}

	public void OnSelect(BaseEventData eventData)
	{
		if (!this.movedMap)
		{
			this.ExecuteOnSelect();
		}
	}

	private void OnEnable()
	{
		this.leftArrow.color = this.defaultColorLeft;
		this.rightArrow.color = this.defaultColorRight;
		if (Gamepad.current != null)
		{
			this.AddInputActions();
		}
	}

	private void OnDisable()
	{
		this.RemoveInputActions();
	}

	private void ExecuteOnDeselect()
	{
		if (!this.movedMap)
		{
			this.releasedAfterSelecting = false;
			this.movedMap = false;
		}
		else
		{
			int hasPersistentListeners = (this.leftArrowButton.onClick.GetPersistentEventCount() > 0) ? 1 : 0;
			if (this.oneStep || hasPersistentListeners != 0)
			{
				this.leftArrow.color = this.defaultColorLeft;
				this.rightArrow.color = this.defaultColorRight;
				this.releasedAfterSelecting = false;
				this.movedMap = false;
			}
			else
			{
				this.releasedAfterSelecting = false;
			}
		}
	}

	public void OnDeselect(BaseEventData eventData)
	{
	}

	private void AddInputActions()
	{
		ExpeditionInputHandler inputHandler = ControlsManager.Instance.InputHandler;
		this.rJoystickAction = inputHandler.InputActionsPlayerManager.InputControlsMap.UI.RLBut;
		inputHandler.AddRJoystickInput(this.ChangeMap);
	}

	/// <summary>
	/// The null check ties removal to a prior AddInputActions, so disabling without a connected
	/// gamepad unregisters nothing.
	/// </summary>
	private void RemoveInputActions()
	{
		if (this.rJoystickAction != null)
		{
			ControlsManager.Instance.InputHandler.RemoveRJoystickInput(this.ChangeMap);
			this.rJoystickAction = null;
		}
	}

	private void ChangeMap(InputAction.CallbackContext context)
	{
		if (this.releasedAfterSelecting)
		{
			// A right-arrow fill of 0 keeps the left arrow at its default colour, and a fill of 1
			// keeps the right arrow at its default colour. Any other fill turns both white.
			this.leftArrow.color = ((this.rightArrow.fillAmount == 0f) ? this.defaultColorLeft : Color.white);
			this.rightArrow.color = ((this.rightArrow.fillAmount == 1f) ? this.defaultColorRight : Color.white);
			if (context.phase == InputActionPhase.Performed)
			{
				// A button value of true steps right and false steps left.
				this.StartCoroutine(this.AfterRJoystickPressed(context.ReadValueAsButton()));
			}
		}
	}

	/// <summary>
	/// The first wait lets the click or press finish before recolouring and stepping. The second
	/// wait delays setting releasedAfterSelecting, so the same press cannot reach ChangeMap again
	/// in the same frame.
	/// </summary>
	private IEnumerator AfterRJoystickPressed(bool right)
	{
		yield return null;
		this.leftArrow.color = ((right && this.rightArrow.fillAmount == 0f) ? this.defaultColorLeft : Color.white);
		this.rightArrow.color = ((!right && this.rightArrow.fillAmount == 1f) ? this.defaultColorRight : Color.white);
		ControlsManager.Instance.InputHandler.InputHandlerNavigation.ArrowClicked(right, true);
		yield return null;
		if (!this.movedMap)
		{
			this.releasedAfterSelecting = true;

			this.ExecuteOnSelect();
		}
		else
		{
			this.releasedAfterSelecting = true;
		}
		yield break;
	}
}
