/*
 * A panel in which a cloth is dragged over stains; each wipe takes a third off a stain's alpha
 * until it is hidden. Awake builds the one draggable cloth item and keeps its home position.
 * OnEnable restores every stain to full, resets its wipe memory and subscribes to device changes.
 * Wipe is public and takes either of a stain's images; with a gamepad, Update also calls it for
 * each stain under the cloth. A time delay for each stain, with one value for the mouse and one
 * for the gamepad, keeps a single pass from counting many times.
 */
using System;
using System.Runtime.CompilerServices;
using static GamepadCursor;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

public class CleanCryingStatue : DraggableTaskPanel, IGamepadCursor
{
	/// <summary>How many wipes take a stain off.</summary>
	private const int WIPES_TO_CLEAN = 3;

	protected override void Awake()
	{
		base.Awake();
		// Built once and reused on every enable.
		clothItem = new DraggableTaskPanel.DraggableItem(cloth.GetComponent<Image>());
		setupDraggableItem(clothItem, cloth.GetComponent<RectTransform>(), (RectTransform)transform);
		// Kept in the parent's local space; ReleaseCloth turns it back into a world point.
		clothPos = cloth.transform.localPosition;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		cloth.transform.localPosition = clothPos;
		foreach (WipeableElement stain in stains)
		{
			Color color = stain.Visual.color;
			color.a = 1f;
			stain.Visual.color = color;
			stain.Visual.gameObject.SetActive(true);
			// Negative infinity makes Time.time minus this infinite, so the first wipe is never
			// held back by the delay.
			stain.lastWipeTime = float.NegativeInfinity;
			// Null lets the gamepad distance check pass on the first wipe.
			stain.lastWipePosition = null;
		}

		if (gamepadCursor != null && InputDeviceManager.DeviceType == InputDevice.Gamepad)
			OnGamepadConnected();

		InputDeviceManager.OnInputDeviceChanged -= OnInputDeviceChanged;
		// Removing first means repeated enables still leave exactly one subscription.
		InputDeviceManager.OnInputDeviceChanged += OnInputDeviceChanged;
	}

	private void OnDisable()
	{
		ReleaseCloth();
		if (gamepadCursor != null)
			OnGamepadDisconnected(true);
		InputDeviceManager.OnInputDeviceChanged -= OnInputDeviceChanged;
	}

	private void Update()
	{
		if (!clothItem.dragging)
			return;

		// The held cloth follows the pointer.
		clothItem.DragItem();

		// With the gamepad, the cloth wipes the stain it lies on once it has moved far enough.
		if (InputDeviceManager.DeviceType != InputDevice.Gamepad)
			return;
		foreach (WipeableElement stain in stains)
		{
			// No camera is passed, so the cloth's world position is read as screen coordinates.
			if (!RectTransformUtility.RectangleContainsScreenPoint(stain.Trigger.rectTransform, cloth.transform.position))
				continue;
			// The z value is dropped in the conversion to Vector2. With a threshold of 50, a cloth
			// that has moved 30 units since this stain's last wipe is skipped, and Wipe's time
			// delay still applies after that.
			if (stain.lastWipePosition.HasValue && Vector2.Distance(stain.lastWipePosition.Value, cloth.transform.position) < distanceToWipeAgainGamepad)
				continue;
			Wipe(stain.Trigger);
		}
	}

	public void PickUpCloth()
	{
		clothItem.StartDragging(cloth.GetComponent<Image>(), true);
	}

	public void ReleaseCloth()
	{
		// The home point is rebuilt from the stored local position, so it follows the parent if
		// the parent has moved.
		ReleaseItem(clothItem, cloth.transform, cloth.transform.parent.TransformPoint(clothPos));
	}

	/// <summary>
	/// The held cloth over a stain (its trigger or its picture) takes a third of it off, once a
	/// delay has passed since that stain's last wipe.
	/// </summary>
	public void Wipe(Image _visual)
	{
		WipeableElement stain = GetWipeableElement(_visual);
		// Unknown images, a cloth that is not held and a stain already gone are all ignored.
		if (stain == null || !clothItem.dragging || stain.Visual.color.a <= 0f)
			return;

		float delay = InputDeviceManager.DeviceType == InputDevice.Gamepad ? delayToWipeAgainGamepad : delayToWipeAgain;
		if (Time.time - stain.lastWipeTime < delay)
			return;

		stain.lastWipeTime = Time.time;
		// Stored for the gamepad distance check in Update.
		stain.lastWipePosition = cloth.transform.position;
		Color color = stain.Visual.color;
		// Alpha steps 1 → round(2)/3 ≈ 0.667 → round(1)/3 ≈ 0.333 → round(0)/3 = 0. Rounding snaps
		// small float drift back onto thirds, and Max stops it going below zero.
		color.a = Mathf.Max(0f, Mathf.Round(color.a * WIPES_TO_CLEAN - 1f) / WIPES_TO_CLEAN);
		stain.Visual.color = color;
		if (color.a <= 0f)
			stain.Visual.gameObject.SetActive(false);

		if (audoClipWipes != null && audoClipWipes.Length > 0)
			audioSource.PlayOneShot(audoClipWipes[UnityEngine.Random.Range(0, audoClipWipes.Length)]);

		CheckWinCondition();
	}

	/// <summary>Every stain wiped off, the task completes.</summary>
	private void CheckWinCondition()
	{
		foreach (WipeableElement stain in stains)
		{
			// Any stain with alpha left stops the check.
			if (stain.Visual.color.a > 0f)
				return;
		}
		CompleteTask();
	}

	public void OnGamepadConnected()
	{
		// The cloth takes gamepad movement only while a gamepad interaction is active.
		clothItem.allowGamepadMovement = true;
		gamepadCursor.OnBeginGamepadInteraction(((RectTransform)cloth.transform).anchoredPosition, this);
	}

	public void OnGamepadDisconnected(bool closingPanel)
	{
		clothItem.allowGamepadMovement = false;
		gamepadCursor.OnEndGamepadInteraction();
	}

	private CleanCryingStatue.WipeableElement GetWipeableElement(Image _visual)
	{
		foreach (WipeableElement stain in stains)
		{
			// Either image of a stain finds it; the first match in array order wins.
			if (stain.Trigger == _visual || stain.Visual == _visual)
				return stain;
		}
		return null;
	}

	[SerializeField]
	private GameObject cloth;

	[SerializeField]
	private CleanCryingStatue.WipeableElement[] stains;

	[SerializeField]
	private AudioClip[] audoClipWipes;

	[Header("Mouse")]
	[SerializeField]
	private float delayToWipeAgain;

	[Header("Gamepad")]
	[SerializeField]
	private float delayToWipeAgainGamepad;

	[SerializeField]
	private float distanceToWipeAgainGamepad;

	private DraggableTaskPanel.DraggableItem clothItem;

	private Vector3 clothPos;

	[Serializable]
	public class WipeableElement
	{
		public Image Trigger
		{
			get
			{
				return trigger;
			}
		}

		public Image Visual
		{
			get
			{
				return visual;
			}
		}

		[SerializeField]
		private Image trigger;

		[SerializeField]
		private Image visual;

		/// <summary>
		/// Runtime state, not saved with the scene; OnEnable resets it.
		/// </summary>
		[NonSerialized]
		public float lastWipeTime;

		[NonSerialized]
		public Vector2? lastWipePosition;
	}
}
