/*
 * Runs a cotton candy task. The player drags a cone that is held on a circle around a center
 * point. After a delay, each second of dragging adds progress on a 0 to 100 scale, which fills
 * stacked candy images; at 100 the task completes. Awake caches the geometry and starts the
 * background sound at volume 0, OnEnable resets the task with a random colour, and Update drives
 * rotation, delay and progress. OnDisable ramps the background sound back to
 * MainSoundController.PREVIOUS_BACKGROUND_VOLUME.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CottonCandy_IO : Prefabs.UI.Task_Panels.Common.DraggableTaskPanel
{

	public GameObject cone;
	public RectTransform spritesParent;
	public RectTransform coneTip;
	/// <summary>
	/// x is the lowest and y the highest cone angle in degrees, measured as the negated signed
	/// angle from straight up.
	/// </summary>
	public Vector2 coneRotateRange = new Vector2(-120f, 150f);
	public Collider2D dippingCollider;
	public RectTransform center;
	public float addProgressMultiplier;
	public Animator coneAnimator;

	[SerializeField] private Image[] cottonCandySprites;
	[SerializeField] private Image[] backgroundCottonCandySprites;
	[SerializeField] private CottonCandyColor[] cottonCandyColors;

	[Serializable]
	public class CottonCandyColor
	{
		public Color color;
		public Sprite sprite;
	}

	[Space]
	public float dippingInitialDelay;

	private Prefabs.UI.Task_Panels.Common.DraggableTaskPanel.DraggableItem draggableItem;
	private Vector3 coneStartPosition;
	/// <summary>
	/// Radius of the circle the cone is kept on while dragged, measured once from the starting
	/// layout.
	/// </summary>
	private float coneToCenterDistance;

	private float progress;
	private int isDippingHash;
	private int cottonCandyColorIndex;
	/// <summary>
	/// Countdown in seconds before dragging adds progress. When not dragging it repeatedly runs
	/// down to 0 and is reset, so a new drag waits anywhere from 0 to dippingInitialDelay.
	/// </summary>
	private float currentDippingDelay;
	
	private float BACKGROUND_SOUND_INCREASE_RATE;
    private float BACKGROUND_SOUND_MAX_VOLUME;

	protected override void Awake()
	{
		draggableItem = SetupDraggableItem();
		coneStartPosition = cone.transform.position;
		coneToCenterDistance = Vector3.Distance(center.position, coneTip.position);
		isDippingHash = Animator.StringToHash("IsDipping");
		// A colour is picked here for the background sprite, and ResetTask picks again on every
		// enable.
		cottonCandyColorIndex = UnityEngine.Random.Range(0, cottonCandyColors.Length);
		backgroundCottonCandySprites[1].sprite = cottonCandyColors[cottonCandyColorIndex].sprite;

		// Make things a bit more interesting to listen to
		// We ramp up the background music when the task is in progress
        AudioInstances.BACKGROUNDSFX_INSTANCE.volume.SetChangeRate(0f);
        BACKGROUND_SOUND_INCREASE_RATE = 0.025f;
        BACKGROUND_SOUND_MAX_VOLUME = 0.0f;
        _ = StartCoroutine(AudioInstances.BACKGROUNDSFX_INSTANCE.volume.ChangeVolumeToCoroutine(BACKGROUND_SOUND_INCREASE_RATE, BACKGROUND_SOUND_MAX_VOLUME));
	}

	protected override void OnEnable()
	{
		draggableItem = SetupDraggableItem();
		// Each opening starts from zero progress with a fresh random colour.
		ResetTask();
	}

   	private void OnDisable()
    {
        TimeManager.SetTaskTimeModifier(1);

        if (!taskFinished)
        {
            _ = StartCoroutine(AudioInstances.BACKGROUNDSFX_INSTANCE.volume.ChangeVolumeToCoroutine(BACKGROUND_SOUND_INCREASE_RATE, MainSoundController.PREVIOUS_BACKGROUND_VOLUME));
        }
        else
        {
            _ = StartCoroutine(AudioInstances.BACKGROUNDSFX_INSTANCE.volume.ChangeVolumeToCoroutine(BACKGROUND_SOUND_INCREASE_RATE, MainSoundController.PREVIOUS_BACKGROUND_VOLUME));
        }
    }

	private void Update()
	{
		RotateCone();

		// The cone still rotates during the delay, but no progress is added.
		if (currentDippingDelay > 0f)
		{
			currentDippingDelay -= Time.deltaTime;
			return;
		}

		if (draggableItem != null && draggableItem.dragging)
		{
			coneAnimator.SetBool(isDippingHash, true);
			// Example: with a multiplier of 20, 100 is reached after 5 s of dipping.
			progress += addProgressMultiplier * Time.deltaTime;
			
			// Progress runs on a 0 to 100 scale, so 50 gives 0.5 filled; at 100 the task is done.
			float progress01 = progress * 0.01f;
            AudioInstances.BACKGROUNDSFX_INSTANCE.volume.SetChangeRate(BACKGROUND_SOUND_INCREASE_RATE);
            BACKGROUND_SOUND_INCREASE_RATE = MainSoundController.PREVIOUS_BACKGROUND_VOLUME + ((0.95f - MainSoundController.PREVIOUS_BACKGROUND_VOLUME) * progress01);

			SetCottonCandy(progress01);
			if (progress01 >= 1f)
				FinishTask();
		}
		else
		{
			coneAnimator.SetBool(isDippingHash, false);
			currentDippingDelay = dippingInitialDelay;
		}
	}
	private void FixedUpdate()
	{
		draggableItem?.FixedUpdate();
	}

	public void PickCone() => PickItem(draggableItem, centerOfItem: coneTip);

	public void ReleaseCone() => ReleaseItem(draggableItem, cone.transform, coneStartPosition, overrideParent: spritesParent);

	private void RotateCone()
	{
		if (draggableItem != null && draggableItem.dragging)
		{
			float distance = Vector3.Distance(cone.transform.position, center.transform.position);

			// Only positions outside the circle are pulled back onto it; closer positions are left
			// as they are.
			if (distance > coneToCenterDistance)
				cone.transform.position = center.position + ((cone.transform.position - center.position).normalized * coneToCenterDistance);

			Vector2 difference = cone.transform.position - center.transform.position;

			#region Clamp Rotation
			// Zero means straight up from center, and clockwise angles come out positive.
			float angle = -Vector2.SignedAngle(Vector2.up, difference);

			if (angle > coneRotateRange.y)
			{
				angle = coneRotateRange.y;
			}
			else if (angle < coneRotateRange.x)
			{
				// Below the minimum, the angle is not set to x. Instead the loop checks 360
				// whole-degree points on the circle and takes the angle of the nearest one whose
				// angle does not exceed y.
				float minDistance = Mathf.Infinity;
				for (int i = 0; i < 360; i++)
				{
					Quaternion rotation = Quaternion.Euler(0, 0, i);
					Vector2 point = rotation * Vector2.up;
					point = point.normalized * coneToCenterDistance;
					point += (Vector2)center.transform.position;

					float tempDistance = Vector2.Distance(cone.transform.position, point);

					if (tempDistance < minDistance)
					{
						minDistance = tempDistance;

						float tAngle = -Vector2.SignedAngle(Vector2.up, point - (Vector2)center.transform.position);
						if (tAngle <= coneRotateRange.y)
						{
							angle = tAngle;
						}
					}
				}
			}
			#endregion

			cone.transform.rotation = Quaternion.Euler(0, 0, angle);
		}
		else
		{
			// When not dragged, the cone swings between -50 and 50 degrees, with one full swing
			// every 2π seconds.
			float angle = Mathf.Sin(Time.time) * 50;
			cone.transform.rotation = Quaternion.Euler(0, 0, angle);
		}
	}

	/// <summary>
	/// Progress is split into equal slices, one per image. Example with 4 images at 0.6: image 0
	/// gets 2.4 and image 1 gets 1.4, both clamped to 1; image 2 gets 0.4; image 3 gets -0.6,
	/// clamped to 0.
	/// </summary>
	private void SetCottonCandy(float progress)
	{
		for (int i = 0; i < cottonCandySprites.Length; i++)
		{
			float imageProgress = progress;
			imageProgress -= i / (float)cottonCandySprites.Length;
			imageProgress *= cottonCandySprites.Length;

			cottonCandySprites[i].fillAmount = Mathf.Clamp01(imageProgress);
		}

		for (int i = 0; i < backgroundCottonCandySprites.Length; i++)
		{
			// Background layers only begin past 0.9 progress. Example with two images at 1.0: the
			// first fills 0.2 and the second stays 0.
			float imageProgress = progress - 1f + 0.1f;
			imageProgress -= i / (float)backgroundCottonCandySprites.Length;
			imageProgress *= backgroundCottonCandySprites.Length;
			backgroundCottonCandySprites[i].fillAmount = Mathf.Clamp01(imageProgress);
		}
	}

	private void ResetTask()
	{
		cottonCandyColorIndex = UnityEngine.Random.Range(0, cottonCandyColors.Length);

		for (int i = 0; i < cottonCandySprites.Length; i++)
		{
			cottonCandySprites[i].color = cottonCandyColors[cottonCandyColorIndex].color;
		}

		for (int i = 0; i < backgroundCottonCandySprites.Length; i++)
		{
			// Image 0 stays white; the others take the chosen colour.
			backgroundCottonCandySprites[i].color = (i == 0) ? Color.white : cottonCandyColors[cottonCandyColorIndex].color;
		}
		
		backgroundCottonCandySprites[1].sprite = cottonCandyColors[cottonCandyColorIndex].sprite;

		// With progress 0, every foreground and background image ends up empty.
		SetCottonCandy(0f);

		progress = 0f;

		coneAnimator.SetBool(isDippingHash, false);
		currentDippingDelay = dippingInitialDelay;
		cone.transform.position = coneStartPosition;
		cone.transform.rotation = Quaternion.Euler(0, 0, -75f);
	}

	private void FinishTask()
	{
		CompleteTask();
	}

	public void OnGamepadConnected()
	{
		StartCoroutine(AttachItems(draggableItem));
	}

	public void OnGamepadDisconnected(bool closingPanel)
	{
		// The item is only released when the gamepad drops while the panel is staying open.
		if (!closingPanel)
			ReleaseItem(draggableItem, null, Vector3.one);
	}

}
