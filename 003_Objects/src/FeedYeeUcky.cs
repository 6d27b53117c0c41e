using DG.Tweening;
using static GamepadCursor;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Also implements IGamepadCursorUpdate, giving it an OnGamepadUpdate hook the other panels here
/// lack.
/// </summary>
public class FeedYeeUcky : DraggableTaskPanel, IGamepadCursor, IGamepadCursorUpdate
{
	protected override void Awake()
	{
		base.Awake();
		foodStates = new bool[foods.Length];
		foodLocalPositions = new Vector3[foods.Length];
		for (int i = 0; i < foods.Length; i++)
			foodLocalPositions[i] = foods[i].localPosition;
		eatAnimLength = eatingClip != null && eatingClip.length > 0f ? eatingClip.length : 0.5f;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// Every food is back in its place, none eaten; the mouth is shut.
		for (int i = 0; i < foods.Length; i++)
		{
			foodStates[i] = false;
			foods[i].gameObject.SetActive(true);
			foods[i].SetParent(foodParent, false);
			foods[i].localPosition = foodLocalPositions[i];
		}
		spearFood = null;
		eatAnimTimer = 0f;
		SetMouth(false);

		if (gamepadCursor != null && InputDeviceManager.DeviceType == InputDevice.Gamepad)
			OnGamepadConnected();
	}

	private void OnDisable()
	{
		if (spearFood != null)
		{
			foodItem.StopDragging(false);
			spearFood.localPosition = foodLocalPositions[System.Array.IndexOf(foods, spearFood)];
			spearFood = null;
		}
		if (gamepadCursor != null)
			OnGamepadDisconnected(true);
	}

	private void Update()
	{
		// The mouth chews for the length of the eating sound, then shuts.
		if (eatAnimTimer > 0f)
		{
			eatAnimTimer -= Time.deltaTime;
			if (eatAnimTimer <= 0f)
				SetMouth(false);
		}

		// A press on a food not yet eaten takes it up.
		if (spearFood == null && Input.GetMouseButtonDown(0))
		{
			for (int i = 0; i < foods.Length; i++)
			{
				if (foodStates[i] || !RectTransformUtility.RectangleContainsScreenPoint(foods[i], Input.mousePosition, null))
					continue;
				spearFood = foods[i];
				Image food = spearFood.GetComponent<Image>();
				foodItem = new DraggableTaskPanel.DraggableItem(food);
				setupDraggableItem(foodItem, spearFood, (RectTransform)transform);
				foodItem.StartDragging(food, true);
				break;
			}
		}

		if (spearFood == null)
			return;

		foodItem.DragItem();
		if (!Input.GetMouseButtonUp(0))
			return;

		// Let go in the mouth, the food is eaten; anywhere else it goes back.
		int index = System.Array.IndexOf(foods, spearFood);
		foodItem.StopDragging(false);
		if (mouthTrigger.rect.Contains(mouthTrigger.InverseTransformPoint(spearFood.position)))
		{
			foodStates[index] = true;
			spearFood.gameObject.SetActive(false);
			if (eatingClip != null)
				audioSource.PlayOneShot(eatingClip);
			eatAnimTimer = eatAnimLength;
			SetMouth(true);
			CheckWin();
		}
		else
		{
			spearFood.localPosition = foodLocalPositions[index];
		}
		spearFood = null;
	}

	/// <summary>The mouth's first object shows it shut, the others open.</summary>
	private void SetMouth(bool open)
	{
		for (int i = 0; i < mouthObjects.Length; i++)
			mouthObjects[i].SetActive(open ? i > 0 : i == 0);
	}

	/// <summary>Every food eaten, the task completes.</summary>
	private void CheckWin()
	{
		foreach (bool eaten in foodStates)
		{
			if (!eaten)
				return;
		}
		CompleteTask();
	}

	public void OnGamepadUpdate()
	{
		// The cursor holds the food while it is taken up, and is free otherwise.
		if (spearFood != null)
			gamepadCursor.Lock(spearFood.anchoredPosition);
		else
			gamepadCursor.Unlock();
	}

	public void OnGamepadConnected()
	{
		gamepadCursor.OnBeginGamepadInteraction(foods.Length > 0 ? foods[0].anchoredPosition : Vector2.zero, this);
	}

	public void OnGamepadDisconnected(bool closingPanel)
	{
		gamepadCursor.OnEndGamepadInteraction();
	}

	[SerializeField]
	private RectTransform[] foods;

	[SerializeField]
	private Transform foodParent;

	[SerializeField]
	private RectTransform mouthTrigger;

	[SerializeField]
	private GameObject[] mouthObjects;

	[SerializeField]
	private AudioClip eatingClip;

	private DraggableTaskPanel.DraggableItem foodItem;

	/// <summary>
	/// This is private and lacks SerializeField, so the inspector never sets it and it must be
	/// filled at runtime.
	/// </summary>
	private bool[] foodStates;

	private Vector3[] foodLocalPositions;

	private RectTransform spearFood;

	private float eatAnimTimer;

	private float eatAnimLength;
}
