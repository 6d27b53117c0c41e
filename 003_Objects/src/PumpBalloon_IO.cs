/*
 * Runs a balloon-pumping task panel: the player fills a balloon with air through a pump, then
 * drags the full balloon away and lets it fly off screen to complete the task. FixedUpdate runs
 * each step in a fixed order: gamepad stick input (which adds air and refreshes progress), shake
 * timing, the balloon pose from pumpProgress, and finally highlights and mouse-release polling.
 * The steps share state through air, pumpProgress and the drag flags. The gamepad flow leaves the
 * Pump step for the DragBalloon step only after hasPumpedMaxGoal is set. Releasing the balloon
 * stamps releaseBalloonTime, which the finish coroutine waits on before it detaches the balloon,
 * flies it away and calls CompleteTask.
 */
using System.Collections;
using System.Collections.Generic;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Serialization;
using UnityEngine.UI;
using DG.Tweening;
using Utilities;

public class PumpBalloon_IO : TaskPanel
{
	private const float PUMPING_VOLUME_MULTIPLIER = 0.7f;

	[Separator("Refs", true)]
	[SerializeField] private GamepadTaskHelper gamepadTaskHelper;
	[SerializeField] private Animator signToPickUpAnim;

	[Separator("Ballon", true)]
	[SerializeField] private RectTransform handleBalloonRect;
	[SerializeField] private RectTransform pivotBalloonRect;
	[SerializeField] private RectTransform pivotBottomBalloonRect;
	[SerializeField] private RectTransform balloonRect;
	[SerializeField] private CanvasGroup balloonCanvasGroup;
	[SerializeField] private RectTransform shakingBalloonRect;
	[SerializeField] private Image balloonImage;
	[SerializeField] private Outline balloonOutline;
	[Space]
	[SerializeField] private Vector2 balloonStartAnchoredPos;
	[SerializeField] private Vector2 balloonEndAnchoredPos;
	[SerializeField] private AnimationCurve ballonPositionCurve;
	[Space]
	[SerializeField] private Vector2 balloonStartSize;
	[SerializeField] private Vector2 balloonEndSize;
	[Space]
	[SerializeField] private float balloonStartRotation;
	[SerializeField] private float balloonEndRotation;
	[SerializeField] private AnimationCurve ballonRotationCurve;
	[Space]
	[SerializeField] private float balloonStartOutline;
	[SerializeField] private float balloonEndOutline;
	[Space]
	[SerializeField] private float balloonStartPixelPerUnitMultiplier;
	[SerializeField] private float balloonEndPixelPerUnitMultiplier;
	[SerializeField] private AnimationCurve ballonPixelPerUnitCurve; // Increases ballon resolution
	[Space]
	[SerializeField] private Gradient balloonColorOverProgress;

	[Separator("Pump", true)]
	[SerializeField] private RectTransform pumpRect;
	[SerializeField] private RectTransform handlePumpRect;
	[Space]
	[SerializeField] private float pumpMinPumpPos;
	[SerializeField] private float pumpMaxPumpPos;
	[SerializeField] private float pumpMinDistance;
	[SerializeField] private float pumpMaxVelocity;
	/// <summary>
	/// Only Up is read as-is by ComputeGamePadInputs; any other value rotates the stick input.
	/// PumpLogic advances the shake phase only for Up or Down.
	/// </summary>
	[SerializeField, ReadOnly] private PullDirection pumpDirection;

	[Separator("Air", true)]
	[SerializeField, Range(0f, 10f)] private float airForOneFullPump;
	[SerializeField, Range(0f, 10f)] private float airNeeded;
	[SerializeField] private AnimationCurve progressCurve;

	[Separator("Shake Balloon when pumping", true)]
	[SerializeField, Range(0f, 1f), ReadOnly] private float shakeBallooon;
	[SerializeField, Range(0.01f, 1000f)] private float shakeBalloonSensitivity;
	[SerializeField] private AnimationCurve shakeBalloonThroughProgress;
	[SerializeField] private float shakeBalloonReduceSpeed;
	[SerializeField, Range(0f, 30f)] private float shakeBalloonMaxDegree;
	[SerializeField, Range(0f, 2000f)] private float shakeBalloonFrequency;

	[Separator("Extra Scale Balloon when pumping", true)]
	[SerializeField, Range(0f, 1f), ReadOnly] private float extraPumpScalingBalloon;
	[SerializeField, Range(0.01f, 1000f)] private float extraPumpScalingBalloonSensitivity;
	[SerializeField] private AnimationCurve extraPumpScalingBalloonThroughProgress;
	[SerializeField] private float extraPumpScalingBalloonReduceSpeed;
	[SerializeField] private Vector2 extraPumpScalingBalloonSize;

	[Separator("Dragging balloon", true)]
	[SerializeField, MinMaxRange(-90f, 90f)] private MinMaxRange draggingAnchoredBalloonAngle;
	[SerializeField] private AnimationCurve draggingAnchoredBalloonBottomXPosFix;
	[SerializeField] private AnimationCurve draggingAnchoredBalloonBottomCurveStretch;
	[SerializeField] private Vector2 draggingAnchoredBalloonBottomMaxStretch;
	[SerializeField] private float draggingAnchoredBalloonMaxDistance;

	[Separator("Balloon Explosion", true)]
	[SerializeField, Range(0f, 1f)] private float explosionSensitivityOnExtraScaleGamepad;
	[SerializeField, Range(0f, 1f)] private float explosionSensitivityOnExtraScale;
	[SerializeField] private Coffee.UIExtensions.UIParticle explosionParticles;

	[Separator("Balloon Fly Out", true)]
	[SerializeField, Range(0f, 1f)] private float flyOutBallooonSpeed;
	[SerializeField, Range(0f, 2000f)] private float flyOutBalloonFrequency;
	[SerializeField, Range(0f, 2000f)] private float flyOutBalloonAmplitde;

	[Separator("Gamepad", true)]
	[SerializeField] private UnityEngine.UI.Image balloonHighlightImage;
	[SerializeField] private UnityEngine.UI.Image pumpHighlightImage;
	[SerializeField, Range(0.1f, 10f)] private float gamepadBalloonCarrySensitivity;
	[SerializeField, Range(0.1f, 10f)] private float gamepadHighlightSpeed;
	[SerializeField, Range(0.01f, 1f)] private float gamepadHighlightOpacity;

	[Separator("Sound", true)]
	[SerializeField] private AudioSource pumpSource;
	[SerializeField] private AudioClip[] pumpingSound;
	/// <summary>
	/// Current pump volume target, kept between 0.1 and 0.7 by ComputeGamePadInputs and reset to
	/// 0.7 each time PlayPumpSound starts.
	/// </summary>
	[System.NonSerialized] private float pumpingSoundVolume = 0.7f;
	[SerializeField] private AnimationCurve pumpingSoundPitch;
	[SerializeField, Range(0.01f, 1000f)] private float pumpingSoundVolumeSensitivity;
	[SerializeField] private float pumpingSoundVolumeReduceSpeed;
	[Space]
	[SerializeField] private AudioSource squeakSource;
	[SerializeField, MinMaxRange(0.5f, 2f)] private MinMaxRange squeakSoundPitch;
	[SerializeField] private AudioClip[] squeakingSound;
	[Space]
	[SerializeField] private AudioSource simpleOneShotSource;
	[SerializeField] private AudioClip[] blobbingSound;
	[SerializeField] private AudioClip[] poppingSound;

	// Pump logic
	private bool hasPumpedMaxGoal;
	/// <summary>
	/// Amount of air in the balloon, from 0 to airNeeded; PumpAddAir clamps it to that range and
	/// UpdateProgress maps it to pumpProgress.
	/// </summary>
	private float air;
	/// <summary>
	/// Phase in radians for the Sin-based shake in UpdateBalloon; it grows by shakeBalloonFrequency
	/// per second while pumping up or down.
	/// </summary>
	private float shakingIterator;
	/// <summary>
	/// Curve-shaped 0..1 progress that drives the balloon's size, position, rotation, outline,
	/// resolution, colour and pump pitch.
	/// </summary>
	private float pumpProgress;
	private bool isDraggingPump;
	private Vector2 startDraggedPumpPos;
	
	// Balloon logic
	private Vector2 startBalloonAnchoredPos;
	private bool isDraggingBalloon;
	private Vector2 startDraggedBalloonPos;
	/// <summary>
	/// Set by the finish coroutine. From then on, the balloon no longer follows the pump-step
	/// position, and the bottom pivot bends toward the handle.
	/// </summary>
	private bool isDetachedBalloon;
	/// <summary>
	/// Stays zero until the balloon is released while full; the finish coroutine blocks until it is
	/// non-zero.
	/// </summary>
	private float releaseBalloonTime;

	// Coroutines
	#pragma warning disable 414
	private int lastSqueakSoundPlayed = -1;
	#pragma warning restore 414
	/// <summary>
	/// Handle of the running finish coroutine. OnClickGamepad starts it only when this is null, so
	/// it runs at most once until OnDisable stops and clears it.
	/// </summary>
	private Coroutine finishCoroutine;

	// Gamepad
	private EGamepadStep gamepadStep = EGamepadStep.Pump;
	/// <summary>
	/// Backing field for LastControllerUsed. Update switches it to Mouse whenever the pointer
	/// moves, and GrabPump or GrabBalloon set it from their argument.
	/// </summary>
	private EControllerType lastControllerUsed;
	private EControllerType LastControllerUsed
	{
		get => lastControllerUsed;
		set
		{
			lastControllerUsed = value;
		}
	}

	private Vector2 stickValue;
	private InputAction leftStickAction;
	private InputAction useButtonAction;
	private float gamepadHighlightIterator;
	private Vector2 lastMousePos;

	private enum PullDirection
	{
		Up = 0,
		Right,
		Down,
		Left
	}

	private enum EGamepadStep
	{
		Pump,
		DragBalloon
	}
	
	private enum EControllerType
	{
		Mouse = 0,
		Gamepad,
	}

	/// <summary>
	/// Puts the balloon in its start pose (position, size, rotation, outline, resolution) and the
	/// pump handle at its lowest position before any progress is applied.
	/// </summary>
	protected override void Awake()
	{
		balloonRect.SetAnchoredPosition(balloonStartAnchoredPos);
		balloonRect.SetSize(balloonStartSize);
		balloonRect.eulerAngles = new Vector3(0f, 0f, balloonStartRotation);
		balloonOutline.effectDistance = new Vector2(balloonStartOutline, -balloonStartOutline);
		balloonImage.pixelsPerUnitMultiplier = balloonStartPixelPerUnitMultiplier;
		
		pivotBottomBalloonRect.SetLocalPositionY(pivotBottomBalloonRect.localPosition.y);
		
		handlePumpRect.localPosition = new Vector2(handlePumpRect.localPosition.x, pumpMinPumpPos);
	}

	/// <summary>
	/// Resets all pump and balloon state so the task restarts empty on each enable. The helper
	/// events are removed before being added, so repeated enables never subscribe twice.
	/// </summary>
	protected override void OnEnable()
	{
		if (InputManager.Instance.IsUsingAKeyboard()) LastControllerUsed = EControllerType.Mouse;
		else LastControllerUsed = EControllerType.Gamepad;
		
		air = 0;
		shakingIterator = 0;
		hasPumpedMaxGoal = false;
		pumpProgress = 0;

		startDraggedPumpPos = Vector2.zero;
		isDraggingPump = false;

		startBalloonAnchoredPos = Vector2.zero;
		startDraggedPumpPos = Vector2.zero;
		isDraggingBalloon = false;
		isDetachedBalloon = false;

		gamepadHighlightIterator = 0;

		gamepadTaskHelper.OnDialogOver -= OnGamepadDialogOver;
		gamepadTaskHelper.OnDialogOver += OnGamepadDialogOver;

		gamepadTaskHelper.OnDisabled -= OnGamepadHelperDisabled;
		gamepadTaskHelper.OnDisabled += OnGamepadHelperDisabled;
	}

	/// <summary>
	/// Called when the gamepad helper's dialog ends. It returns to the Pump step and fetches the UI
	/// Navigate and Click actions: the stick feeds ComputeGamePadInputs and the button drives
	/// OnClickGamepad and OnReleaseGamepad. Handlers are removed before being re-added, so they
	/// never fire twice.
	/// </summary>
	private void OnGamepadDialogOver()
	{
		gamepadStep = EGamepadStep.Pump;
		balloonRect.sizeDelta = balloonStartSize;

		stickValue = Vector2.zero;
		leftStickAction = InputManager.Instance.GetAction("UI", "Navigate");
		useButtonAction = InputManager.Instance.GetAction("UI", "Click");

		if (useButtonAction != null)
		{
			useButtonAction.performed -= OnClickGamepad;
			useButtonAction.performed += OnClickGamepad;
			useButtonAction.canceled -= OnReleaseGamepad;
			useButtonAction.canceled += OnReleaseGamepad;
		}
	}

	private void OnGamepadHelperDisabled()
	{
		if (useButtonAction != null)
		{
			useButtonAction.performed -= OnClickGamepad;
			useButtonAction.canceled -= OnReleaseGamepad;
		}
	}

	/// <summary>
	/// Stops an in-progress fly-out so it cannot call CompleteTask after the panel is hidden.
	/// </summary>
	private void OnDisable()
	{
		if (finishCoroutine != null)
		{
			StopCoroutine(finishCoroutine);
			finishCoroutine = null;
		}
	}

	/// <summary>
	/// Any mouse movement since the last frame marks the mouse as the active controller. This
	/// switches which branch UpdateHighlights and BalloonLogic use.
	/// </summary>
	private void Update()
	{
		if (lastMousePos != Mouse.current.position.ReadValue())
		{
			if (InputManager.Instance)
				InputManager.Instance.Controller_Is_Mouse = true;
			
			LastControllerUsed = EControllerType.Mouse;
		}

		lastMousePos = Mouse.current.position.ReadValue();
	}

	protected void FixedUpdate()
	{
		// Stick input is processed only while the stick is off centre, so air and progress change
		// only while the stick is held.
		if (leftStickAction != null && leftStickAction.ReadValue<Vector2>() != Vector2.zero) ComputeGamePadInputs();

		PumpLogic();

		BalloonLogic();
		UpdateBalloon();

		UpdateHighlights();
	}

	/// <summary>
	/// Once the balloon is full, the shake phase stops advancing.
	/// </summary>
	private void PumpLogic()
	{
		if (air >= airNeeded || hasPumpedMaxGoal) return;

		shakingIterator += pumpDirection == PullDirection.Up || pumpDirection == PullDirection.Down ? shakeBalloonFrequency * Time.deltaTime : 0f;
	}

	/// <summary>
	/// Negative amounts deflate. Example with airNeeded 5: air 4.9 plus 0.3 clamps to 5 and sets
	/// hasPumpedMaxGoal. Any result at or below 0.01 snaps to 0 and clears the flag.
	/// </summary>
	private void PumpAddAir(float _addedAir)
	{
		air += _addedAir;

		if (air >= airNeeded)
		{
			hasPumpedMaxGoal = true;
			air = airNeeded;
		}

		if (air <= 0.01f)
		{
			hasPumpedMaxGoal = false;
			air = 0f;
		}
	}

	private void BalloonLogic()
	{
		// The shake is zeroed unless the balloon is full, is not being dragged, and either the
		// gamepad is in the DragBalloon step or the mouse is dragging the pump.
		if (air < airNeeded || LastControllerUsed == EControllerType.Gamepad && gamepadStep == EGamepadStep.Pump || LastControllerUsed == EControllerType.Mouse && !isDraggingPump || isDraggingBalloon)
		{
			shakingIterator = 0f;
			shakeBallooon = 0f;
		}

		balloonRect.eulerAngles = new Vector3(0f, 0f, ballonRotationCurve.Evaluate(pumpProgress) * (balloonEndRotation - balloonStartRotation) + balloonStartRotation);
		// The outline grows linearly with progress and stays symmetric. For example, start 1, end
		// 3 and progress 0.5 give an effect distance of (2, -2).
		balloonOutline.effectDistance = new Vector2(balloonStartOutline + pumpProgress * (balloonEndOutline - balloonStartOutline), -balloonStartOutline - pumpProgress * (balloonEndOutline - balloonStartOutline));
		balloonImage.pixelsPerUnitMultiplier = balloonStartPixelPerUnitMultiplier + ballonPixelPerUnitCurve.Evaluate(pumpProgress) * (balloonEndPixelPerUnitMultiplier - balloonStartPixelPerUnitMultiplier);
	}

	/// <summary>
	/// Applies pumpProgress and the shake to the balloon visuals. While detached, it bends the
	/// bottom pivot toward the drag handle instead of following the pump-step position.
	/// </summary>
	private void UpdateBalloon()
	{
		if (air > 0.01f) signToPickUpAnim.gameObject.SetActive(false); // Remove the pick-up indicator as soon as air comes to the balloon

		balloonImage.color = balloonColorOverProgress.Evaluate(pumpProgress);

		float shakingBalloonDegree = Mathf.Sin(shakingIterator) * shakeBalloonMaxDegree * shakeBallooon;
		shakingBalloonRect.eulerAngles = new Vector3(0f, 0f, shakingBalloonDegree);

		// The position curve also drives the size, so the balloon grows and moves in step.
		balloonRect.sizeDelta = Vector2.Lerp(balloonStartSize, balloonEndSize, ballonPositionCurve.Evaluate(pumpProgress));
		if (gamepadStep == EGamepadStep.Pump && !isDetachedBalloon)
			balloonRect.anchoredPosition = Vector2.Lerp(balloonStartAnchoredPos, balloonEndAnchoredPos, ballonPositionCurve.Evaluate(pumpProgress));
		
		if (isDetachedBalloon)
		{
			Vector2 balloonStartPos = new Vector2(pivotBalloonRect.transform.position.x, pivotBalloonRect.transform.position.y);
			Vector2 balloonEndPos = new Vector2(handleBalloonRect.transform.position.x, handleBalloonRect.transform.position.y);
			Vector2 balloonVector = balloonEndPos - balloonStartPos;
			Vector2 baseVector = new Vector2(1f, 0f);
			// Signed angle from the pivot-to-handle vector to +x. A vector pointing right gives 0;
			// one pointing straight up gives -90.
			float angle = Vector3.SignedAngle(balloonVector, baseVector, Vector3.forward);

			// The angle is remapped from draggingAnchoredBalloonAngle to -1..1, and the curve
			// gives the bottom's x offset. With a -90..90 range, an angle of 0 reads the curve at
			// 0.
			pivotBottomBalloonRect.SetAnchoredPosition(new Vector2(draggingAnchoredBalloonBottomXPosFix.Evaluate(MathUtils.Remap(angle, draggingAnchoredBalloonAngle.min, draggingAnchoredBalloonAngle.max, -1f, 1f)), 0f));

			// Distance to the handle is remapped from 0..draggingAnchoredBalloonMaxDistance to
			// 0..1. The curve result scales maxStretch.x, and that amount is added to the base
			// width in the next line.
			float stretch = draggingAnchoredBalloonBottomCurveStretch.Evaluate(MathUtils.Remap(balloonVector.magnitude, 0f, draggingAnchoredBalloonMaxDistance, 0f, 1f)) * draggingAnchoredBalloonBottomMaxStretch.x;
			pivotBottomBalloonRect.SetSizeDelta(new Vector2(draggingAnchoredBalloonBottomMaxStretch.x + stretch, draggingAnchoredBalloonBottomMaxStretch.y));
		}
		else pivotBottomBalloonRect.SetLocalPositionY(pivotBottomBalloonRect.localPosition.y);
	}

	/// <summary>
	/// Entry point for starting a pump drag. It is ignored once the balloon is full or detached.
	/// The mouse position is stored as the drag origin.
	/// </summary>
	public void GrabPump(bool _isMouse)
	{
		if (_isMouse) InputManager.Instance.Controller_Is_Mouse = true;
		if (air >= airNeeded || isDetachedBalloon) return;
		
		PlayPumpSound();
		
		LastControllerUsed = _isMouse ? EControllerType.Mouse : EControllerType.Gamepad;

		startDraggedPumpPos = (Vector2)Input.mousePosition;
		isDraggingPump = true;
	}

	/// <summary>
	/// Only fades the pump sound out; the source is not stopped.
	/// </summary>
	private void ReleasePump()
	{
		isDraggingPump = false;
		StopPumpSound();
	}

	/// <summary>
	/// Entry point for grabbing the balloon, allowed only when it is full and still attached.
	/// startDraggedBalloonPos is the origin the finish coroutine measures the 25-pixel drag from.
	/// </summary>
	public void GrabBalloon(bool _isMouse)
	{
		if (_isMouse) InputManager.Instance.Controller_Is_Mouse = true;
		if (air < airNeeded || isDetachedBalloon) return;
		
		PlayPopSound();
		
		LastControllerUsed = _isMouse ? EControllerType.Mouse : EControllerType.Gamepad;

		startBalloonAnchoredPos = new Vector2(pivotBalloonRect.transform.position.x, pivotBalloonRect.transform.position.y);
		startDraggedBalloonPos = (Vector2)Input.mousePosition;
		isDraggingBalloon = true;
	}

	/// <summary>
	/// A release counts only when the balloon is full. Only then does the finish coroutine waiting
	/// on releaseBalloonTime continue.
	/// </summary>
	private void ReleaseBalloon()
	{
		if (air >= airNeeded) releaseBalloonTime = Time.time;
		isDraggingBalloon = false;
	}

	/// <summary>
	/// Runs the end sequence in stages. It waits until the pointer is 25 pixels from the grab
	/// point, then until the balloon is released, then detaches it. Next it wobbles the balloon
	/// around its release spot and finally sends it 4000 units off before completing the task.
	/// </summary>
	private IEnumerator C_FinishCoroutine()
	{
		StopPumpSound();

		yield return CoroutineHandler.WaitForEndOfFrame;

		float minDragDistance = 25f;
		while (Vector2.Distance(startDraggedBalloonPos, (Vector2)Input.mousePosition) < minDragDistance)
			yield return CoroutineHandler.WaitForEndOfFrame;
		
		yield return new WaitUntil(() => releaseBalloonTime != 0);

		isDetachedBalloon = true;
		yield return CoroutineHandler.WaitForEndOfFrame;

		// FLY OUT BALLOON
		Vector2 primaryDrag = balloonRect.anchoredPosition;
		float iter = 0;

		float minScaleSound = 0.1f;

		while (Vector2.Distance(primaryDrag, balloonRect.anchoredPosition) >= 0.01f)
		{
			iter += flyOutBalloonFrequency * Time.deltaTime;
			if (minScaleSound != 0f)
				minScaleSound -= Time.deltaTime;
			else
			{
				PlayPopSound();
				minScaleSound = 0.1f;
			}

			// Maps the 0..1 speed setting to 1..50 units per second; a setting of 0.5 gives 25.5.
			float speedBalloon = MathUtils.Remap(flyOutBallooonSpeed, 0f, 1f, 1f, 50f);
			Vector2 uptoValue = Vector2.MoveTowards(primaryDrag, Vector2.zero, speedBalloon * Time.deltaTime);

			// Each step places the balloon a short way from primaryDrag toward the anchor origin,
			// plus a circle of radius flyOutBalloonAmplitde whose phase is iter.
			balloonRect.anchoredPosition = uptoValue + new Vector2(Mathf.Cos(iter), Mathf.Sin(-iter)) * flyOutBalloonAmplitde;;
			yield return CoroutineHandler.WaitForFixedUpdate;
		}

		primaryDrag = balloonRect.anchoredPosition;

		// Offscreen target
		Vector2 directionToMove = -primaryDrag.normalized;
		// The target lies 4000 units from primaryDrag, toward and past the anchor origin. For
		// example, primaryDrag (0, -200) gives target (0, 3800). A zero primaryDrag normalises to
		// zero, so the target equals it.
		Vector2 target = primaryDrag + Vector2.ClampMagnitude(directionToMove * 4000, 10e7f);
		iter = 0;
		simpleOneShotSource.Stop();
		
		while (Vector2.Distance(primaryDrag, balloonRect.anchoredPosition) >= 0.01f)
		{
			iter += flyOutBalloonFrequency * Time.deltaTime;

			float speedBalloon = MathUtils.Remap(flyOutBallooonSpeed, 0f, 1f, 1f, 50f);
			Vector2 uptoValue = Vector2.MoveTowards(primaryDrag, target, speedBalloon * Time.deltaTime);

			balloonRect.anchoredPosition = uptoValue;
			yield return CoroutineHandler.WaitForFixedUpdate;
		}
		
		// FLY OUT BALLOON

		if (gamepadTaskHelper) gamepadTaskHelper.DashToRight();
		// The balloon flown off the screen: the task is done.
		CompleteTask();
	}

	/// <summary>
	/// For any pump direction other than Up, the stick is rotated by a quarter turn, (x, y)
	/// becoming (y, -x). Pushing left then reads as a positive y.
	/// </summary>
	private void ComputeGamePadInputs()
	{
		if (pumpDirection == PullDirection.Up) stickValue = leftStickAction.ReadValue<Vector2>();
		else stickValue = new Vector2(leftStickAction.ReadValue<Vector2>().y, -leftStickAction.ReadValue<Vector2>().x);

		switch (gamepadStep)
		{
			case EGamepadStep.Pump:
			{
				// Stick y adds air, and a negative y removes it through PumpAddAir.
				PumpAddAir(ComputeAir(stickValue.y));

				if (pumpSource != null)
				{
					pumpSource.pitch = pumpingSoundPitch.Evaluate(pumpProgress);
					if (!pumpSource.isPlaying)
					{
						PlayPumpSound();
						pumpSource.DOFade(pumpingSoundVolume, pumpingSoundVolumeReduceSpeed * Time.deltaTime);
					}
					
					// Volume follows stick strength within 0.1..0.7. For example, 0.5 plus a y of
					// 1, times sensitivity 10 and 0.02 s, reaches 0.7.
					if (stickValue.y <= 1f)
						pumpingSoundVolume = Mathf.Clamp(pumpingSoundVolume + stickValue.y * pumpingSoundVolumeSensitivity * Time.deltaTime, 0.1f, 0.7f);
				}

				break;
			}

			case EGamepadStep.DragBalloon:
			{
				// While the balloon is held, no stick carrying happens, and PumpLogic and
				// UpdateProgress are skipped as well.
				if (isDraggingBalloon) return;
				// Stops the balloon from rising above its end position and ignores downward
				// pushes, so it can only be carried upward.
				if (balloonRect.anchoredPosition.y > balloonEndAnchoredPos.y) stickValue.y = 0;
				if (this.stickValue.y < 0f) this.stickValue.y = 0f;
				
				if (squeakSource != null && !squeakSource.isPlaying)
					PlaySqueakSound();

				// The carry step scales with the balloon's pixel width divided by
				// gamepadBalloonCarrySensitivity, so a higher sensitivity value moves it more
				// slowly.
				if (!isDetachedBalloon) balloonRect.anchoredPosition += Vector2.up * (RectTransformUtility.PixelAdjustRect(balloonRect, gamepadTaskHelper.CanvasContainer).width / gamepadBalloonCarrySensitivity) * this.stickValue.y;

				break;
			}

			default:
				throw new System.ArgumentOutOfRangeException();
		}

		PumpLogic();
		UpdateProgress();
	}

	/// <summary>
	/// With the balloon not yet full, the click only releases the pump. Once full, it moves to the
	/// DragBalloon step and shifts the helper's highlight from the stick to the click action. In
	/// that step, a click starts the finish coroutine once.
	/// </summary>
	private void OnClickGamepad(InputAction.CallbackContext _context)
	{
		switch (gamepadStep)
		{
			case EGamepadStep.Pump:
				ReleasePump();

				if (!hasPumpedMaxGoal) return;

				gamepadStep = EGamepadStep.DragBalloon;
				signToPickUpAnim.SetBool("Out", false);
				signToPickUpAnim.Play("Sign_Out");
				gamepadTaskHelper.ActivatePointer(false);

				gamepadTaskHelper.DisableHighlightOfAction(leftStickAction);
				gamepadTaskHelper.ChangeHighlightedAction(useButtonAction);

				break;

			case EGamepadStep.DragBalloon:
				if (!isDraggingBalloon && finishCoroutine == null)
				{
					finishCoroutine = StartCoroutine(C_FinishCoroutine());
					gamepadTaskHelper.HideHighlight();
				}

				break;

			default:
				throw new System.ArgumentOutOfRangeException();
		}
	}

	/// <summary>
	/// Routes the button release to whichever object the current step controls.
	/// </summary>
	private void OnReleaseGamepad(InputAction.CallbackContext _context)
	{
		switch (gamepadStep)
		{
			case EGamepadStep.Pump:
				ReleasePump();
				break;
			case EGamepadStep.DragBalloon:
				ReleaseBalloon();
				break;
			default:
				throw new System.ArgumentOutOfRangeException();
		}
	}

	/// <summary>
	/// Runs after UpdateBalloon in FixedUpdate, so the grey or white tint set here in the mouse
	/// pump branch replaces the gradient colour set earlier in the same step.
	/// </summary>
	private void UpdateHighlights()
	{
		// Just display the correct highlighted panel and do the highlighting itself
		if (gamepadStep == EGamepadStep.Pump)
		{
			if (LastControllerUsed == EControllerType.Mouse)
			{
				balloonHighlightImage.gameObject.SetActive(false);
				pumpHighlightImage.gameObject.SetActive(true);

				if (isDraggingPump)
				{
					pumpHighlightImage.color = Color.Lerp(Color.white, Color.black, pumpHighlightImage.color.a);
				}
				else
				{
					pumpHighlightImage.color = Color.Lerp(Color.white, Color.black, gamepadHighlightIterator);
					// The pulse value rises by gamepadHighlightSpeed per second and wraps to 0 at
					// gamepadHighlightOpacity. With speed 1, opacity 0.5 and 0.02 s steps, a cycle
					// lasts 25 steps.
					gamepadHighlightIterator += Time.deltaTime * gamepadHighlightSpeed;
	
					if (gamepadHighlightIterator >= gamepadHighlightOpacity)
					{
						gamepadHighlightIterator = 0f;
					}
				}
				
				// Mouse release is polled here rather than received as an event, so letting go
				// anywhere ends the pump drag.
				if (Mouse.current.leftButton.wasReleasedThisFrame || !Mouse.current.leftButton.isPressed)
					ReleasePump();

				if (!hasPumpedMaxGoal)
				{
					balloonImage.color = new Color(0.6f, 0.6f, 0.6f);
					// The explosion particles are enabled only once hasPumpedMaxGoal is set.
					explosionParticles.enabled = false;
				}
				else
				{
					balloonImage.color = new Color(1f, 1f, 1f);
					explosionParticles.enabled = true;
				}
			}
			else if (LastControllerUsed == EControllerType.Gamepad)
			{
				balloonHighlightImage.gameObject.SetActive(false);
				pumpHighlightImage.gameObject.SetActive(true);
            
				if (gamepadStep != EGamepadStep.DragBalloon)
				{
					pumpHighlightImage.color = Color.Lerp(Color.white, Color.black, gamepadHighlightIterator);
					gamepadHighlightIterator += Time.deltaTime * gamepadHighlightSpeed;

					if (gamepadHighlightIterator >= gamepadHighlightOpacity)
					{
						gamepadHighlightIterator = 0f;
					}
					
					// The inactive highlight eases back toward white at a rate of 2 per second.
					balloonHighlightImage.color = Color.Lerp(balloonHighlightImage.color, Color.white, 2f * Time.deltaTime);
				}
			}
		}
		else
		{
			if (LastControllerUsed == EControllerType.Mouse)
			{
				balloonHighlightImage.gameObject.SetActive(true);
				pumpHighlightImage.gameObject.SetActive(false);
				
				if (isDraggingBalloon)
				{
					balloonHighlightImage.color = Color.Lerp(Color.white, Color.black, balloonHighlightImage.color.a);
				}
				else
				{
					balloonHighlightImage.color = Color.Lerp(Color.white, Color.black, gamepadHighlightIterator);
					gamepadHighlightIterator += Time.deltaTime * gamepadHighlightSpeed;
	
					if (gamepadHighlightIterator >= gamepadHighlightOpacity)
					{
						gamepadHighlightIterator = 0f;
					}
				}
				
				// Polled the same way as the pump release. A release while full stamps
				// releaseBalloonTime.
				if (Mouse.current.leftButton.wasReleasedThisFrame || !Mouse.current.leftButton.isPressed)
					ReleaseBalloon();
			}
			else if (LastControllerUsed == EControllerType.Gamepad)
			{
				balloonHighlightImage.gameObject.SetActive(true);
				pumpHighlightImage.gameObject.SetActive(false);
				
				if (gamepadStep == EGamepadStep.DragBalloon)
				{
					balloonHighlightImage.color = Color.Lerp(balloonHighlightImage.color, Color.black, gamepadHighlightIterator);
					gamepadHighlightIterator += Time.deltaTime * gamepadHighlightSpeed;
	
					if (gamepadHighlightIterator >= gamepadHighlightOpacity)
					{
						gamepadHighlightIterator = 0f;
					}

					pumpHighlightImage.color = Color.Lerp(pumpHighlightImage.color, Color.white, 2f * Time.deltaTime);
				}
			}
		}
		
	}

	/// <summary>
	/// Restarts the pump loop from the beginning, always with the first clip. The volume fades in
	/// from 0 over pumpingSoundVolumeReduceSpeed steps, and the pitch glides from 0.5 to the
	/// progress pitch over three steps.
	/// </summary>
	private void PlayPumpSound()
	{
		if (!pumpSource) return;
		
		pumpSource.time = 0f;
		pumpSource.Stop();
		
		pumpingSoundVolume = 0.7f;
		pumpSource.volume = 0f;
		pumpSource.DOFade(pumpingSoundVolume, pumpingSoundVolumeReduceSpeed * Time.deltaTime);

		pumpSource.pitch = 0.5f;
		pumpSource.DOPitch(pumpingSoundPitch.Evaluate(pumpProgress), 3f * Time.deltaTime);
		
		pumpSource.SetClip(pumpingSound[0]);
		pumpSource.Play();
	}

	/// <summary>
	/// Fades volume to 0 and pitch to 0.5 but leaves the source playing, so the later isPlaying
	/// checks still see it as playing.
	/// </summary>
	private void StopPumpSound()
	{
		if (!pumpSource) return;
		
		pumpSource.DOFade(0f, pumpingSoundVolumeReduceSpeed * Time.deltaTime);
		pumpSource.DOPitch(0.5f, pumpingSoundVolumeReduceSpeed * Time.deltaTime);
	}

	private void PlaySqueakSound()
	{
		if (!squeakSource) return;
		
		// The index advances and wraps to 0 after the last clip.
		lastSqueakSoundPlayed = lastSqueakSoundPlayed == squeakingSound.Length - 1 ? 0 : lastSqueakSoundPlayed + 1; // Always switch the sound for concatenation
		
		squeakSource.time = 0f;
		squeakSource.Stop();
		
		// Each squeak gets a random pitch within squeakSoundPitch.
		squeakSource.pitch = RandomGenerator.Instance.GetRandomFloatValue(squeakSoundPitch.min, squeakSoundPitch.max);
		squeakSource.SetClip(squeakingSound.Random());
		squeakSource.Play();
	}

	/// <summary>
	/// Blob and pop sounds share simpleOneShotSource, so starting one cuts off whatever that source
	/// was playing.
	/// </summary>
	private void PlayBlobSound()
	{
		if (!simpleOneShotSource) return;
		
		simpleOneShotSource.time = 0f;
		simpleOneShotSource.Stop();
		
		simpleOneShotSource.SetClip(blobbingSound.Random());
		simpleOneShotSource.Play();
	}

	private void PlayPopSound()
	{
		if (!simpleOneShotSource) return;
		
		simpleOneShotSource.time = 0f;
		simpleOneShotSource.Stop();
		
		simpleOneShotSource.SetClip(poppingSound.Random());
		simpleOneShotSource.Play();
	}

	/// <summary>
	/// Air per step grows with stick value, airForOneFullPump, frame time and the pump's pixel
	/// height. For example, 1 × 2 × 0.02 × 500 / (1 × 10000) adds 0.002.
	/// </summary>
	private float ComputeAir(float _dragMove) => _dragMove * airForOneFullPump * Time.deltaTime * RectTransformUtility.PixelAdjustRect(pumpRect, canvas).height / (pumpMinDistance * 10000f);

	private void UpdateProgress()
	{
		// Air normalised over airNeeded is shaped by progressCurve, and the shake strength then
		// follows progress through its own curve.
		pumpProgress = progressCurve.Evaluate(MathUtils.Remap(air, 0f, airNeeded, 0f, 1f));
		shakeBallooon = shakeBalloonThroughProgress.Evaluate(MathUtils.Remap(pumpProgress, 0f, 1f, 0f, 1f)) * shakeBalloonSensitivity;

		// The handle is placed from air normalised over airNeeded, not from pumpProgress. With air
		// at half of airNeeded it sits halfway between pumpMinPumpPos and pumpMaxPumpPos.
		handlePumpRect.localPosition = new Vector2(handlePumpRect.localPosition.x, pumpMinPumpPos + MathUtils.Remap(air, 0f, airNeeded, 0f, 1f) * (pumpMaxPumpPos - pumpMinPumpPos));
	}

	/// <summary>
	/// Builds each line as a·x + b·y + d = 0 with normal (-v.y, v.x) and evaluates each segment's
	/// endpoints against the other line. The zero crossing along _vector1 gives the returned point.
	/// For parallel lines the denominators are zero and the float division yields infinity or NaN.
	/// </summary>
	private Vector2 IntersectionBetweenTwoLines(Vector2 _startPoint1, Vector2 _vector1, Vector2 _startPoint2, Vector2 _vector2)
	{
		float a1 = -_vector1.y;
		float b1 = _vector1.x;
		float d1 = -(a1 * _startPoint1.x + b1 * _startPoint1.y);

		float a2 = -_vector2.y;
		float b2 = _vector2.x;
		float d2 = -(a2 * _startPoint2.x + b2 * _startPoint2.y);

		float seg1_line2_start = a2 * _startPoint1.x + b2 * _startPoint1.y + d2;
		float seg1_line2_end = a2 * (_startPoint1.x + _vector1.x) + b2 * (_startPoint1.y + _vector1.y) + d2;

		float seg2_line1_start = a1 * _startPoint2.x + b1 * _startPoint2.y + d1;
		float seg2_line1_end = a1 * (_startPoint2.x + _vector2.x) + b1 * (_startPoint2.y + _vector2.y) + d1;

		float u1 = seg1_line2_start / (seg1_line2_start - seg1_line2_end);
		float u2 = seg2_line1_start / (seg2_line1_start - seg2_line1_end);

		return new Vector2(_startPoint1.x + u2 * _vector1.x, _startPoint1.y + u2 * _vector1.y);
	}
}
