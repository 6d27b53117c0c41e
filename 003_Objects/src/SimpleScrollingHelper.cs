/*
 * A Unity component built around a ScrollRect and a scroll speed, both set in the Inspector. It
 * also holds a list of Selectable controls, a Vector2 scroll target, two InputAction fields and a
 * release flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.UI;

public partial class SimpleScrollingHelper : MonoBehaviour
{
	private void Start()
	{
	}

	private void OnDestroy()
	{
	}

	private void AddInputActions()
	{
	}

	private void RemoveInputActions()
	{
	}

	public void RefreshSelectables()
	{
	}

	private void ScrollToSelected()
	{
	}

	private void DPadPressed(InputAction.CallbackContext context)
	{
	}

	private void LJoystickPressed(InputAction.CallbackContext context)
	{
	}

	private IEnumerator AfterLJoystickPressed()
	{
		return null;
	}

	[SerializeField]
	private float scrollSpeed;
	/// <summary>
	/// This field is not serialized, so the Inspector never fills it, and it stays null until code
	/// assigns it.
	/// </summary>
	private List<Selectable> selectables;
	private Vector2 nextScrollPosition;
	[SerializeField]
	private ScrollRect scrollRect;
	private InputAction dpadAction;
	private InputAction lJoystickAction;
	private bool releasedAfterSelecting;
}
