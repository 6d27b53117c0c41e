/*
 * A Unity component that holds an Inspector-set GameObject to select and a Coroutine handle, next
 * to the Unity lifecycle hooks OnEnable, OnDisable and OnDestroy.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class StaticUiGamepadHelper : MonoBehaviour
{
	private void OnEnable()
	{
	}

	private void OnDisable()
	{
	}

	private void OnDestroy()
	{
	}

	private IEnumerator C_SelectObject()
	{
		return null;
	}

	private void ClearCoroutine()
	{
	}

	[SerializeField]
	private GameObject objToSelect;
	private Coroutine selectCoroutine;
}
