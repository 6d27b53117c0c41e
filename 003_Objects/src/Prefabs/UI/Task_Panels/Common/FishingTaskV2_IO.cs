/*
 * Runs a fishing reel-in minigame on the fixed-step loop. Holding space accelerates the power-bar
 * slider upward and releasing it lets the slider sink, while the target zone's height keeps
 * drifting toward random values. While isReelingIn is set, by the gamepad Use button or
 * OnReelInStart, each step with the slider inside the zone adds to reelInCompleteCounter, which
 * moves the hook and rod toward their end pose and at 450 hands over to ResetReelIn. Steps spent
 * reeling outside the zone add to reelInFailCounter, which resets the scene at 800. FinishReelHook
 * and PullItemUp then raise the hook, reveal a random catch and finish the task one second after
 * everything is in place.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Common;

public class FishingTaskV2_IO : TaskPanel, GamepadTaskHelper.IGamepadTask
{
	[Header("Reel In")]
	[SerializeField]
	private Image powerBarTargetZone;

	[SerializeField]
	private Color powerBarInZone;

	[SerializeField]
	private Color powerBarOutZone;

	[SerializeField]
	private Image powerBarSlider;

	[SerializeField]
	private Image powerBar;

	[Header("Animation")]
	[SerializeField]
	private Animator animator;

	[SerializeField]
	private Image hook;

	[SerializeField]
	private Image waterSplash;

	[SerializeField]
	private Image lineImage;

	[SerializeField]
	private Image fishImage;

	[SerializeField]
	private Image rodImage;

	[SerializeField]
	private Image pulledRod;

	[SerializeField]
	private Image secondaryRodLine;

	[SerializeField]
	private Image goose;

	[SerializeField]
	private Image gooseEyes;

	[SerializeField]
	private Image gooseHat;

	[SerializeField]
	private Sprite[] fishSprites;

	[SerializeField]
	private Vector2[] itemPivots;

	[SerializeField]
	private bool useCustomPivots;

	[Header("SFX")]
	[SerializeField]
	private AudioSource reelLoop;

	[SerializeField]
	private AudioClip splash;

	[SerializeField]
	private AudioClip reelRod;

	[SerializeField]
	private AudioClip pullItemFromWater;

	/// <summary>
	/// Start and end heights for the zone's lerp; both are rewritten by every
	/// GenerateTargetZoneTargetHeight call.
	/// </summary>
	private float powerBarTargetStartHeight;

	private float powerBarTargetTargetHeight;

	private float powerBarTargetLerp;

	/// <summary>
	/// Half the zone height measured before this step's resize; used to centre the zone on y = 394.
	/// </summary>
	private float powerBarTargetHalfHeight;

	/// <summary>
	/// True while space is held on the keyboard; it drives only the slider, not isReelingIn.
	/// </summary>
	private bool reelInTarget;

	/// <summary>
	/// Slider velocity in layout units per fixed step, kept within -4.5..7 by FixedUpdate.
	/// </summary>
	private float reelInSpeed;

	private const float POWER_BAR_FADE_SPEED = 0.1f;

	private const float POWER_BAR_TARGET_ZONE_BAR_HEIGHT_MAX = 675f;

	private const float POWER_BAR_TARGET_ZONE_BAR_HEIGHT_MIN = 120f;

	private const float POWER_BAR_TARGET_ZONE_SPEED = 0.005f;

	private const float POWER_BAR_TARGET_ZONE_DEAD_ZONE = 0.1f;

	private const float POWER_BAR_SLIDER_BAR_HEIGHT_MAX = 725f;

	private const float POWER_BAR_SLIDER_BAR_HEIGHT_MIN = 70f;

	private const float POWER_BAR_SLIDER_MIDDLE = 394f;

	private const float POWER_BAR_SLIDER_REEL_SPEED = 0.8f;

	private const float POWER_BAR_SLIDER_SINK_SPEED = 0.3f;

	private const float POWER_BAR_SLIDER_REEL_MAX_SPEED = 7f;

	private const float POWER_BAR_SLIDER_SINK_MAX_SPEED = -4.5f;

	private const short REEL_IN_COMPLETE_COUNTER = 450;

	private const short REEL_IN_FAIL_COUNTER = 800;

	private const short START_BOB_TIME = 100;

	/// <summary>
	/// reelInCompleteCounter counts in-zone steps while reeling (450 completes the reel), and
	/// reelInFailCounter counts out-of-zone steps (800 fails it).
	/// </summary>
	private short reelInCompleteCounter;

	private short reelInFailCounter;

	private bool isReelingIn;

	/// <summary>
	/// Fixed steps since the panel was created; the bob starts sinking after 100.
	/// </summary>
	private float startBobTime;

	/// <summary>
	/// Bob line height, cycling from -15 to 15 in SinkBob; PullItemUp sets it to 0.
	/// </summary>
	private float lineTargetY;

	private float targetX;

	/// <summary>
	/// Set once the hook reaches the surface and the catch is chosen; cleared if the hook drops
	/// below 0 again.
	/// </summary>
	private bool pullingItemUp;

	private Vector2 hookPos;

	private Vector2 linePos;

	/// <summary>
	/// Gamepad Use button, created once here and bound to the south button in each OnEnable.
	/// </summary>
	private InputAction useButtonAction;

	protected override void Awake()
	{
		base.Awake();
		hook.rectTransform.anchoredPosition = new Vector2(0f, -570f);
		linePos = lineImage.rectTransform.anchoredPosition;
		hookPos = hook.rectTransform.anchoredPosition;
		ResetAnimation();
		GenerateTargetZoneTargetHeight();
		// Clears the base panel's two automatic scene-reload flags.
		automaticallyReloadSceneOnShowStolen = false;
		automaticallyReloadSceneOnShowInvalid = false;
		useButtonAction = new InputAction("Use", InputActionType.Button);
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// Claims the gamepad for this task; OnDisable releases it and removes the same two
		// handlers, so re-enabling does not stack them.
		GamepadTaskHelper.RequestGamepadChange(this);
		useButtonAction.started += OnClickGamepad;
		useButtonAction.canceled += OnReleaseGamepad;
		GamepadHelper.BindKeyToRebindableAction(GamepadHelper.ControlType.Use, "<Gamepad>/buttonSouth", useButtonAction);
		useButtonAction.Enable();
	}

	private void OnDisable()
	{
		GamepadTaskHelper.ReleaseGamepadChange(this);
		useButtonAction.started -= OnClickGamepad;
		useButtonAction.canceled -= OnReleaseGamepad;
	}

	private void FixedUpdate()
	{
		// The idle bob runs only after 100 fixed steps and only while not reeling in.
		if (!isReelingIn && startBobTime > 100f)
		{
			SinkBob();
		}
		startBobTime += 1f;
		if (powerBarTargetZone.rectTransform.sizeDelta.y != powerBarTargetTargetHeight)
		{
			GenerateTargetZoneTargetHeight();
		}
		// Each call restarts powerBarTargetLerp at 0.1, so after the +0.005 below the zone moves
		// 0.105 of the way toward its target on every step.
		GenerateTargetZoneTargetHeight();
		if (powerBarTargetLerp < 1f)
		{
			powerBarTargetLerp += 0.005f;
		}
		powerBarTargetHalfHeight = powerBarTargetZone.rectTransform.sizeDelta.y / 2f;
		powerBarTargetZone.rectTransform.sizeDelta = new Vector2(222f, Mathf.Lerp(powerBarTargetStartHeight, powerBarTargetTargetHeight, powerBarTargetLerp));
		// For a height of 300 the zone sits at y = 394 - 150 = 244 and spans 244..544 in the check
		// below.
		powerBarTargetZone.rectTransform.anchoredPosition = new Vector2(0f, 394f - powerBarTargetHalfHeight);
		if (Keyboard.current != null && Keyboard.current.spaceKey.isPressed)
		{
			reelInTarget = true;
		}
		else
		{
			reelInTarget = false;
		}
		if (reelInTarget)
		{
			// Held: +0.8 per step up to 7, so top speed is reached in about 9 steps; released:
			// -0.3 per step down to -4.5.
			reelInSpeed += 0.8f;
			if (reelInSpeed > 7f)
			{
				reelInSpeed = 7f;
			}
		}
		else
		{
			reelInSpeed -= 0.3f;
			if (reelInSpeed < -4.5f)
			{
				reelInSpeed = -4.5f;
			}
		}
		powerBarSlider.rectTransform.anchoredPosition += new Vector2(0f, reelInSpeed);
		// Below -340 the slider is thrown back to -30, and the rod, goose, eyes and hat are set to
		// fixed poses.
		if (powerBarSlider.rectTransform.anchoredPosition.y < -340f)
		{
			int speedFactor = 700;
			if (reelInCompleteCounter > 350)
			{
				speedFactor = (int)UnityEngine.Random.Range(550f, 800f);
			}
			// -5 * speedFactor is always -2750 or less, so the clamp always leaves -16, and the final
			// speed is -15.9.
			reelInSpeed = -5 * speedFactor;
			reelInSpeed = Mathf.Clamp(reelInSpeed, -16f, -10f);
			reelInSpeed += 0.1f;
			pulledRod.rectTransform.localPosition = new Vector2(-17f, 35f);
			goose.rectTransform.anchoredPosition = new Vector2(-130f, -440f);
			goose.rectTransform.sizeDelta = new Vector2(340f, 343f);
			gooseEyes.rectTransform.localPosition = new Vector3(8f, -40f, 0f);
			gooseEyes.rectTransform.sizeDelta = new Vector2(96f, 59f);
			gooseHat.rectTransform.localPosition = new Vector3(24f, -107f, 0f);
			gooseHat.rectTransform.sizeDelta = new Vector2(110f, 84f);
			gooseHat.rectTransform.localEulerAngles = new Vector3(0f, 0f, 45f);
			powerBarSlider.rectTransform.anchoredPosition = new Vector2(0f, -30f);
		}
		// Caps the slider at the top of the bar.
		if (powerBarSlider.rectTransform.anchoredPosition.y > 324f)
		{
			powerBarSlider.rectTransform.anchoredPosition = new Vector2(0f, 324f);
		}
		// Inside means strictly between the zone's anchored y and y plus its height.
		if (powerBarSlider.rectTransform.anchoredPosition.y > powerBarTargetZone.rectTransform.anchoredPosition.y && powerBarSlider.rectTransform.anchoredPosition.y < powerBarTargetZone.rectTransform.anchoredPosition.y + powerBarTargetZone.rectTransform.sizeDelta.y)
		{
			powerBarTargetZone.color = powerBarInZone;
			if (isReelingIn)
			{
				reelInCompleteCounter += 1;
			}
		}
		else
		{
			powerBarTargetZone.color = powerBarOutZone;
			// The fail counter stops at 800, so OnReelInFailed runs once per build-up; it resets
			// the counter to 0.
			if (isReelingIn && reelInFailCounter < 800)
			{
				reelInFailCounter += 1;
				if (reelInFailCounter >= 800)
				{
					OnReelInFailed();
				}
			}
		}
		if (isReelingIn)
		{
			OnReelInStart();
			// Progress from 0 to 1 over 450 in-zone steps; at 225 steps t is 0.5 and the hook sits
			// at about (74.7, -144).
			float t = (float)reelInCompleteCounter / 450f;
			float endX = 131.333328f;
			float endY = -270f;
			float hookX = Mathf.Lerp(18f, endX, t);
			float hookY = Mathf.Lerp(-18f, endY, t);
			hookPos = new Vector2(hookX, hookY);
			hook.rectTransform.anchoredPosition = hookPos;
			bool isFirst = true;
			// Each rope point's body is pulled toward the first point's current position plus a
			// fixed offset: the first keeps a third of its offset, the rest keep 0.85.
			foreach (RigidPoint ropePoint in GetComponentInChildren<OR_GravityRopesAndCablesController>().m_Points)
			{
				Vector2 offset = ropePoint.m_RigidbodyConnect.position - GetComponentInChildren<OR_GravityRopesAndCablesController>().m_Points[0].m_CurrentPosition;
				ropePoint.m_RigidbodyConnect.position = GetComponentInChildren<OR_GravityRopesAndCablesController>().m_Points[0].m_CurrentPosition + new Vector2(0.093f, -0.159f) + (isFirst ? (offset / 3f) : (offset * 0.85f));
				isFirst = false;
			}
			lineImage.rectTransform.sizeDelta = new Vector2(lineImage.rectTransform.localPosition.x / 2f, lineImage.rectTransform.sizeDelta.y);
			lineImage.rectTransform.localPosition = new Vector3(hookX / 2f, hookY - 100f, 0f);
			if (!reelLoop.isPlaying)
			{
				reelLoop.Play();
			}
			// The rod sinks by up to 70 units, from -570 at t = 0 to -640 at t = 1.
			float y4 = -570f - 70f * t;
			pulledRod.rectTransform.anchoredPosition = new Vector2(117f, y4);
			if (reelInCompleteCounter >= 450)
			{
				ResetReelIn();
			}
		}
		else
		{
			OnReelInEnd();
			// When not reeling, the rod returns to its rest position and the reel loop stops.
			pulledRod.rectTransform.anchoredPosition = new Vector3(117f, -570f, 0f);
			if (reelLoop.isPlaying)
			{
				reelLoop.Stop();
			}
		}
		// Splash fades out and catch fades in by 0.03 per step, each snapped to its end value near
		// the limit, which takes about 34 steps.
		if (pullingItemUp)
		{
			waterSplash.color = new Color(waterSplash.color.r, waterSplash.color.g, waterSplash.color.b, waterSplash.color.a - 0.03f);
			if (waterSplash.color.a < 0.03f)
			{
				waterSplash.color = new Color(waterSplash.color.r, waterSplash.color.g, waterSplash.color.b, 0f);
			}
			fishImage.color = new Color(fishImage.color.r, fishImage.color.g, fishImage.color.b, fishImage.color.a + 0.03f);
			if (fishImage.color.a > 0.97f)
			{
				fishImage.color = new Color(fishImage.color.r, fishImage.color.g, fishImage.color.b, 1f);
			}
		}
		// Once the splash is gone and the catch is fully shown, FinishReelHook runs again on every
		// step.
		if (waterSplash.color.a == 0f && fishImage.color.a == 1f)
		{
			FinishReelHook();
			if (reelLoop.isPlaying)
			{
				reelLoop.Stop();
			}
		}
		// Bar elements fade out while reeling and back in otherwise.
		if (isReelingIn)
		{
			FadeOutReelInElements();
		}
		else
		{
			FadeInReekInElements();
		}
	}

	private void ResetReelIn()
	{
		OnReelInFinished();
		// Reeled in: the catch is pulled up out of the water.
		FinishReelHook();
	}

	/// <summary>
	/// On about 3.55 calls in 9.55 (a roll above 6 in 0..9.55) a new target between 120 and 675 is
	/// picked; otherwise the target is the current height, so the zone stays put.
	/// </summary>
	private void GenerateTargetZoneTargetHeight()
	{
		float y = powerBarTargetZone.rectTransform.sizeDelta.y;
		if (UnityEngine.Random.Range(0f, 9.55f) > 6f)
		{
			y = UnityEngine.Random.Range(120f, 675f);
		}
		powerBarTargetStartHeight = powerBarTargetZone.rectTransform.sizeDelta.y;
		powerBarTargetTargetHeight = y;
		powerBarTargetLerp = 0.1f;
	}

	/// <summary>
	/// Lowers each bar element's alpha by 0.1 per call, snapping to 0 once it is at or below 0.1,
	/// so a full fade takes 10 steps.
	/// </summary>
	private void FadeOutReelInElements()
	{
		if (powerBarTargetZone.color.a > 0.1f)
		{
			powerBarTargetZone.color = new Color(powerBarTargetZone.color.r, powerBarTargetZone.color.g, powerBarTargetZone.color.b, powerBarTargetZone.color.a - 0.1f);
		}
		else
		{
			powerBarTargetZone.color = new Color(powerBarTargetZone.color.r, powerBarTargetZone.color.g, powerBarTargetZone.color.b, 0f);
		}
		if (powerBar.color.a > 0.1f)
		{
			powerBar.color = new Color(powerBar.color.r, powerBar.color.g, powerBar.color.b, powerBar.color.a - 0.1f);
		}
		else
		{
			powerBar.color = new Color(powerBar.color.r, powerBar.color.g, powerBar.color.b, 0f);
		}
		if (powerBarSlider.color.a > 0.1f)
		{
			powerBarSlider.color = new Color(powerBarSlider.color.r, powerBarSlider.color.g, powerBarSlider.color.b, powerBarSlider.color.a - 0.1f);
		}
		else
		{
			powerBarSlider.color = new Color(powerBarSlider.color.r, powerBarSlider.color.g, powerBarSlider.color.b, 0f);
		}
	}

	/// <summary>
	/// Mirror of the fade-out: +0.1 per call, snapped to 1 once it reaches 1.
	/// </summary>
	private void FadeInReekInElements()
	{
		if (powerBarTargetZone.color.a < 1f)
		{
			powerBarTargetZone.color = new Color(powerBarTargetZone.color.r, powerBarTargetZone.color.g, powerBarTargetZone.color.b, powerBarTargetZone.color.a + 0.1f);
		}
		else
		{
			powerBarTargetZone.color = new Color(powerBarTargetZone.color.r, powerBarTargetZone.color.g, powerBarTargetZone.color.b, 1f);
		}
		if (powerBar.color.a < 1f)
		{
			powerBar.color = new Color(powerBar.color.r, powerBar.color.g, powerBar.color.b, powerBar.color.a + 0.1f);
		}
		else
		{
			powerBar.color = new Color(powerBar.color.r, powerBar.color.g, powerBar.color.b, 1f);
		}
		if (powerBarSlider.color.a < 1f)
		{
			powerBarSlider.color = new Color(powerBarSlider.color.r, powerBarSlider.color.g, powerBarSlider.color.b, powerBarSlider.color.a + 0.1f);
		}
		else
		{
			powerBarSlider.color = new Color(powerBarSlider.color.r, powerBarSlider.color.g, powerBarSlider.color.b, 1f);
		}
	}

	public void OnReelInStart()
	{
		isReelingIn = true;
	}

	public void OnReelInEnd()
	{
		isReelingIn = false;
	}

	public void OnReelInFinished()
	{
		isReelingIn = false;
		animator.SetBool("reel", value: false);
	}

	/// <summary>
	/// Besides ending the reel, zeroes the fail counter so the next 800 out-of-zone steps can
	/// trigger it again.
	/// </summary>
	private void OnReelInFailed()
	{
		isReelingIn = false;
		reelInFailCounter = 0;
		animator.SetBool("reel", value: false);
		ResetAnimation();
	}

	/// <summary>
	/// Returns the scene to the cast state: line and hook lowered, rod image swapped for pulledRod,
	/// splash shown, catch hidden, slider at 130 and all bar elements transparent.
	/// </summary>
	private void ResetAnimation()
	{
		secondaryRodLine.rectTransform.sizeDelta = new Vector2(37f, 2f);
		lineImage.rectTransform.sizeDelta = new Vector2(2f, 520f);
		lineImage.rectTransform.position = new Vector3(-18f, 0f, 0f);
		hook.rectTransform.anchoredPosition = new Vector2(0f, -570f);
		fishImage.rectTransform.anchoredPosition = Vector2.zero;
		pulledRod.sprite = rodImage.sprite;
		pulledRod.rectTransform.anchoredPosition = new Vector2(117f, -570f);
		rodImage.enabled = false;
		pulledRod.color = new Color(pulledRod.color.r, pulledRod.color.g, pulledRod.color.b, 1f);
		waterSplash.color = new Color(waterSplash.color.r, waterSplash.color.g, waterSplash.color.b, 1f);
		fishImage.color = new Color(fishImage.color.r, fishImage.color.g, fishImage.color.b, 0f);
		GenerateTargetZoneTargetHeight();
		GenerateTargetZoneTargetHeight();
		powerBarSlider.rectTransform.anchoredPosition = new Vector2(0f, 130f);
		powerBarTargetZone.color = new Color(powerBarTargetZone.color.r, powerBarTargetZone.color.g, powerBarTargetZone.color.b, 0f);
		powerBar.color = new Color(powerBar.color.r, powerBar.color.g, powerBar.color.b, 0f);
		powerBarSlider.color = new Color(powerBarSlider.color.r, powerBarSlider.color.g, powerBarSlider.color.b, 0f);
	}

	/// <summary>
	/// Rises 0.1 per step; the hook's target x is 2.1 above 0, 18 above 8, and at 15 wraps to -15
	/// with target -18, a 300-step cycle.
	/// </summary>
	private void SinkBob()
	{
		lineTargetY += 0.1f;
		linePos.x = lineImage.rectTransform.anchoredPosition.x;
		linePos.y = lineTargetY;
		lineImage.rectTransform.anchoredPosition = linePos;
		if (lineTargetY > 0f)
		{
			targetX = 2.1f;
		}
		if (lineTargetY > 8f)
		{
			targetX = 18f;
		}
		if (lineTargetY > 15f)
		{
			lineTargetY = -15f;
			targetX = -18f;
		}
		// Eases the hook a sixtieth of the gap each step: from x 0 toward 18 it moves 0.3.
		hookPos.x += (targetX - hookPos.x) / 60f;
		hook.rectTransform.anchoredPosition = hookPos;
	}

	/// <summary>
	/// Raises the hook 0.1 per call until it reaches y = 0, then picks the catch or hides the rod,
	/// and completes once the catch is fully shown.
	/// </summary>
	private void PullItemUp(bool failedToReel)
	{
		if (!(hook.rectTransform.anchoredPosition.y >= 0f) && !pullingItemUp)
		{
			// Capped at 0, so the exact test below can be reached.
			hookPos.y = Mathf.Min(hookPos.y + 0.1f, 0f);
			targetX = 0f;
			hookPos.x += (targetX - hookPos.x) / 60f;
			linePos.x = lineImage.rectTransform.anchoredPosition.x;
			linePos.y = 0f;
			lineImage.rectTransform.anchoredPosition = linePos;
			hook.rectTransform.anchoredPosition = hookPos;
		}
		float a2 = fishImage.color.a;
		lineTargetY = 0f;
		linePos.x = 0f;
		linePos.y = 0f;
		lineImage.rectTransform.anchoredPosition = linePos;
		// Exact equality is needed here; the steps stop at 0.
		if (hook.rectTransform.anchoredPosition.y == 0f && !pullingItemUp)
		{
			animator.SetBool("reel", value: false);
			if (!failedToReel)
			{
				// A random sprite; with custom pivots a random pivot is used, otherwise the catch
				// is sized to its sprite and shown at 0.65 scale.
				fishImage.sprite = fishSprites[UnityEngine.Random.Range(0, fishSprites.Length)];
				if (useCustomPivots)
				{
					fishImage.rectTransform.pivot = itemPivots[UnityEngine.Random.Range(0, itemPivots.Length)];
				}
				else
				{
					fishImage.rectTransform.sizeDelta = fishImage.sprite.rect.size;
					fishImage.transform.localScale = Vector3.one * 0.65f;
				}
				fishImage.color = new Color(fishImage.color.r, fishImage.color.g, fishImage.color.b, 0f);
				waterSplash.color = new Color(waterSplash.color.r, waterSplash.color.g, waterSplash.color.b, 1f);
				fishImage.rectTransform.anchoredPosition = new Vector2(0f, -492f);
			}
			else
			{
				// On a failed reel no catch is shown and the pulled rod is hidden.
				pulledRod.enabled = false;
			}
			pullingItemUp = true;
		}
		// Restarts both fades when the item's alpha has barely changed since the start of this
		// call, unless the item is fully shown.
		if (fishImage.color.a - a2 < 0.009f && pullingItemUp && !failedToReel && fishImage.color.a < 1f)
		{
			waterSplash.color = new Color(waterSplash.color.r, waterSplash.color.g, waterSplash.color.b, 1f);
			fishImage.color = new Color(fishImage.color.r, fishImage.color.g, fishImage.color.b, 0f);
			if (!reelLoop.isPlaying)
			{
				reelLoop.Play();
			}
		}
		if (pullingItemUp && hook.rectTransform.anchoredPosition.y < 0f)
		{
			pullingItemUp = false;
		}
		// Completion needs the hook up at the surface and the item pulled up and fully shown;
		// this restores the scene, then finishes the task one second later.
		if (hook.rectTransform.anchoredPosition.y == 0f && pullingItemUp && fishImage.color.a == 1f)
		{
			secondaryRodLine.rectTransform.sizeDelta = new Vector2(37f, 2f);
			lineImage.rectTransform.sizeDelta = new Vector2(2f, 520f);
			lineImage.rectTransform.position = new Vector3(-18f, 0f, 0f);
			hook.rectTransform.anchoredPosition = new Vector2(0f, -570f);
			fishImage.color = new Color(fishImage.color.r, fishImage.color.g, fishImage.color.b, 0f);
			fishImage.transform.position = new Vector3(300f, -430f, 0f);
			fishImage.rectTransform.anchoredPosition = new Vector2(0f, -492f);
			pulledRod.sprite = rodImage.sprite;
			pulledRod.rectTransform.anchoredPosition = new Vector2(117f, -570f);
			waterSplash.color = new Color(waterSplash.color.r, waterSplash.color.g, waterSplash.color.b, 1f);
			rodImage.enabled = false;
			pulledRod.color = new Color(pulledRod.color.r, pulledRod.color.g, pulledRod.color.b, 1f);
			fishImage.transform.rotation = Quaternion.identity;
			TaskSoundManager.Instance.PlayMiniTaskComplete();
			Invoke("TaskFinished", 1f);
			if (reelLoop.isPlaying)
			{
				reelLoop.Stop();
			}
		}
	}

	/// <summary>
	/// Stops the loop, snaps the splash out and the catch in, plays the pull sound once and then
	/// runs a PullItemUp step.
	/// </summary>
	public void FinishReelHook()
	{
		if (reelLoop.isPlaying)
		{
			reelLoop.Stop();
		}
		waterSplash.color = new Color(waterSplash.color.r, waterSplash.color.g, waterSplash.color.b, 0f);
		fishImage.color = new Color(fishImage.color.r, fishImage.color.g, fishImage.color.b, 1f);
		if (!reelLoop.isPlaying)
		{
			reelLoop.PlayOneShot(pullItemFromWater);
		}
		PullItemUp(failedToReel: false);
		// ResetReelIn clears "reel" before calling back here, so this second pass does not call
		// ResetReelIn again.
		if (animator.GetBool("reel") && !isReelingIn)
		{
			ResetReelIn();
		}
	}

	/// <summary>
	/// Connecting or disconnecting a gamepad ends any reel in progress.
	/// </summary>
	void GamepadTaskHelper.IGamepadTask.OnGamepadConnected()
	{
		OnReelInEnd();
	}

	/// <summary>
	/// No selectable items: the Use button handlers do the work.
	/// </summary>
	void GamepadTaskHelper.IGamepadTask.OnGamepadSelect(int index, GamepadHelper item)
	{
	}

	void GamepadTaskHelper.IGamepadTask.OnGamepadDisconnect()
	{
		OnReelInEnd();
	}

	private void OnClickGamepad(InputAction.CallbackContext context)
	{
		// Held Use reels in; release stops it.
		isReelingIn = true;
	}

	private void OnReleaseGamepad(InputAction.CallbackContext context)
	{
		isReelingIn = false;
	}
}
