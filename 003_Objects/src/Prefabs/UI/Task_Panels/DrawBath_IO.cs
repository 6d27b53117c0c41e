/*
 * A bath-filling task panel. Pressing a knob toggles that knob's raycastTarget, which serves as
 * its on flag, sets waterOn to match, and loops or stops the bathroom sound. While waterOn holds,
 * FixedUpdate counts timeRemaining down from timeToSteam, tints the knobs toward red and changes
 * the water particles' gravity. At zero it swaps the water particles for the steam ones and fades
 * the steam canvases in; once the overlay's alpha reaches 0.5 the task completes, and the
 * completed latch stops further updates and presses. ResetIO returns knobs, timers and tub water
 * to their start, OnEnable runs it through RespectAndDoTask, and OverrideTime replaces the
 * countdown length.
 */
using Coffee.UIParticleExtensions;
using GameAnalyticsSDK;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels;

public class DrawBath_IO : TaskPanel
{
	[SerializeField]
	private GameObject water;

	[SerializeField]
	private GameObject steam;

	[SerializeField]
	private GameObject steamOverlay;

	public Animator waterAnimator;

	public CanvasGroup steamCanvas;

	public CanvasGroup steamOverlayCanvas;

	[SerializeField]
	private Image leftKnob;

	[SerializeField]
	private Image rightKnob;

	[SerializeField]
	private RectTransform tubWater;

	[SerializeField]
	private float timeToSteam;

	/// <summary>
	/// Zero means the water has not started since the last reset or turn-off; it is set to
	/// Time.time on the first running step.
	/// </summary>
	private float startTime;

	/// <summary>
	/// Drains only while the water runs and is not refilled on turn-off, so progress toward steam
	/// carries over between presses.
	/// </summary>
	private float timeRemaining;

	private bool waterOn = false;

	/// <summary>
	/// Latch so CompleteTask runs once; after it is set, FixedUpdate and TurnWaterOn return at
	/// once.
	/// </summary>
	private bool completed;

	[SerializeField]
	private Vector3 tubWaterStartPos;

	[SerializeField]
	private GamepadTaskHelper gamepadTaskHelper;

	/// <summary>
	/// Caches components, so water needs an Animator and steam and steamOverlay need CanvasGroups;
	/// the tub start position read here replaces the serialized value.
	/// </summary>
	protected override void Awake()
	{
		completed = false;
		waterAnimator = water.GetComponent<Animator>();
		steamCanvas = steam.GetComponent<CanvasGroup>();
		steamOverlayCanvas = steamOverlay.GetComponent<CanvasGroup>();
		tubWaterStartPos = tubWater.localPosition;
	}

	public void ResetIO()
	{
		// Clearing raycastTarget puts both knobs in the off state that TurnWaterOn reads.
		leftKnob.raycastTarget = false;
		rightKnob.raycastTarget = false;
		waterOn = false;
		startTime = 0f;
		timeRemaining = timeToSteam;
		water.UIParticleStop(false);
		steam.UIParticleStop(false);
		waterAnimator.SetBool("Steam", false);
		waterAnimator.Play("None", 0);
		water.SetActive(false);
		steam.SetActive(false);
		leftKnob.color = Color.white;
		rightKnob.color = Color.white;
		leftKnob.transform.rotation = Quaternion.identity;
		rightKnob.transform.rotation = Quaternion.identity;
		tubWater.localPosition = tubWaterStartPos;
	}

	protected override void OnEnable()
	{
		_panelContentsParent.RespectAndDoTask(delegate
		{
			ResetIO();
			// After the reset the animator's Steam flag is set back to true.
			waterAnimator.SetBool("Steam", true);
			waterAnimator.Play("None", 0);
			water.SetActive(false);
			steam.SetActive(false);
			leftKnob.color = Color.white;
			rightKnob.color = Color.white;
		});
	}

	public void OnDisable()
	{
		gamepadTaskHelper.PanelClosed();
	}

	private void FixedUpdate()
	{
		if (completed)
		{
			return;
		}
		if (waterOn)
		{
			// The tub water sits at -Vector3.one while the water runs and returns to its start
			// position on the off branch.
			tubWater.localPosition = -Vector3.one;
			if (startTime == 0f)
			{
				startTime = Time.time;
				water.SetActive(true);
				// The water object needs at least two children, whose particles start here once
				// per run.
				GameObject waterChild0 = water.transform.GetChild(0).gameObject;
				GameObject waterChild1 = water.transform.GetChild(1).gameObject;
				waterChild0.UIParticlePlay(false);
				waterChild1.UIParticlePlay(false);
			}
			timeRemaining -= Time.fixedDeltaTime;
			// Runs on every fixed step once the timer is at or below zero, and the steam object
			// needs at least 19 children.
			if (timeRemaining <= 0f)
			{
				GameObject steamChild0 = steam.transform.GetChild(0).gameObject;
				GameObject steamChild1 = steam.transform.GetChild(1).gameObject;
				GameObject steamChild2 = steam.transform.GetChild(2).gameObject;
				GameObject steamChild3 = steam.transform.GetChild(3).gameObject;
				GameObject steamChild4 = steam.transform.GetChild(4).gameObject;
				GameObject steamChild5 = steam.transform.GetChild(5).gameObject;
				GameObject steamChild6 = steam.transform.GetChild(6).gameObject;
				GameObject steamChild7 = steam.transform.GetChild(7).gameObject;
				GameObject steamChild8 = steam.transform.GetChild(8).gameObject;
				GameObject steamChild9 = steam.transform.GetChild(9).gameObject;
				GameObject steamChild10 = steam.transform.GetChild(10).gameObject;
				GameObject steamChild11 = steam.transform.GetChild(11).gameObject;
				GameObject steamChild12 = steam.transform.GetChild(12).gameObject;
				GameObject steamChild13 = steam.transform.GetChild(13).gameObject;
				GameObject steamChild14 = steam.transform.GetChild(14).gameObject;
				GameObject steamChild15 = steam.transform.GetChild(15).gameObject;
				GameObject steamChild16 = steam.transform.GetChild(16).gameObject;
				GameObject steamChild17 = steam.transform.GetChild(17).gameObject;
				GameObject steamChild18 = steam.transform.GetChild(18).gameObject;
				water.SetActive(false);
				water.UIParticleStop(true);
				steam.SetActive(true);
				steamChild0.UIParticlePlay(false);
				steamChild1.UIParticlePlay(false);
				steamChild2.UIParticlePlay(false);
				steamChild3.UIParticlePlay(false);
				steamChild4.UIParticlePlay(false);
				steamChild5.UIParticlePlay(false);
				steamChild6.UIParticlePlay(false);
				steamChild7.UIParticlePlay(false);
				steamChild8.UIParticlePlay(false);
				steamChild9.UIParticlePlay(false);
				steamChild10.UIParticlePlay(false);
				steamChild11.UIParticlePlay(false);
				steamChild12.UIParticlePlay(false);
				steamChild13.UIParticlePlay(false);
				steamChild14.UIParticlePlay(false);
				steamChild15.UIParticlePlay(false);
				steamChild16.UIParticlePlay(false);
				steamChild17.UIParticlePlay(false);
				steamChild18.UIParticlePlay(false);
			}
			else
			{
				// Simplifies to 11 - timeRemaining: 5.5 left gives gravity 5.5 (a downward pull),
				// 0.5 left gives 10.5, and 24 left gives -13, an upward pull.
				float gravity = 5.5f + (5.5f - timeRemaining / 5.5f * 5.5f);
				water.UISetGravity(new Vector2(0f, 0f - gravity));
			}
			// Green and blue equal timeRemaining / timeToSteam, so the knobs go from white to red;
			// halfway through gives (1, 0.5, 0.5).
			float knobShade = 255f + (timeRemaining / timeToSteam * 255f - 255f);
			leftKnob.color = new Color(1f, knobShade / 255f, knobShade / 255f, 1f);
			rightKnob.color = new Color(1f, knobShade / 255f, knobShade / 255f, 1f);
			// Inside FixedUpdate Time.deltaTime is the fixed step, so the knobs turn 50 degrees
			// per second; the right knob joins only after the steam starts.
			leftKnob.transform.Rotate(Vector3.forward * 50f * Time.deltaTime);
			if (timeRemaining <= 0f)
			{
				rightKnob.transform.Rotate(Vector3.forward * 50f * Time.deltaTime);
				waterAnimator.SetBool("Steam", true);
				// At 0.015 per second the overlay needs about 33 seconds from zero to reach the
				// 0.5 that completes the task.
				steamCanvas.alpha += 0.015f * Time.deltaTime;
				steamOverlayCanvas.alpha += 0.015f * Time.deltaTime;
				if (waterAnimator.GetBool("Steam") && steamOverlayCanvas.alpha >= 0.5f && !completed)
				{
					completed = true;
					CompleteTask();
				}
			}
		}
		else
		{
			tubWater.localPosition = tubWaterStartPos;
			if (startTime != 0f)
			{
				// A run shorter than 1.5 seconds stops the water particles and replays its first
				// two children, while a longer run just hides the water; startTime returns to zero
				// so this happens once per turn-off.
				if (Time.time - startTime < 1.5f)
				{
					water.SetActive(true);
					GameObject waterChild0 = water.transform.GetChild(0).gameObject;
					GameObject waterChild1 = water.transform.GetChild(1).gameObject;
					water.SetActive(false);
					water.UIParticleStop(true);
					waterChild0.UIParticlePlay(false);
					waterChild1.UIParticlePlay(false);
				}
				else
				{
					water.SetActive(false);
				}
				startTime = 0f;
			}
			// Both knobs keep turning back at 50 degrees per second on every step the water is
			// off.
			leftKnob.transform.Rotate(Vector3.forward * -50f * Time.deltaTime);
			rightKnob.transform.Rotate(Vector3.forward * -50f * Time.deltaTime);
		}
	}

	public void TurnWaterOn(bool isRight)
	{
		if (completed)
		{
			return;
		}
		// waterOn takes the new state of the knob just pressed, so with both knobs on, turning
		// either one off stops the water.
		if (isRight)
		{
			waterOn = !rightKnob.raycastTarget;
			rightKnob.raycastTarget = !rightKnob.raycastTarget;
			if (rightKnob.raycastTarget)
			{
				// Called only when the pressed knob turns on.
				gamepadTaskHelper.DoorToggleAsRightMouse();
			}
		}
		else
		{
			waterOn = !leftKnob.raycastTarget;
			leftKnob.raycastTarget = !leftKnob.raycastTarget;
			if (leftKnob.raycastTarget)
			{
				gamepadTaskHelper.DoorToggleAsRightMouse();
			}
		}
		// The loop sound plays while at least one knob is on.
		if (rightKnob.raycastTarget || leftKnob.raycastTarget)
		{
			Main.M.SfxGroup.Play(SfxID.SND_Bathroom, SoundSfxType.Loop);
		}
		else
		{
			Main.M.SfxGroup.Stop(SfxID.SND_Bathroom);
		}
	}

	public void OverrideTime(float time, string task)
	{
		// When ReadInt for the task is below 999, the given time is replaced by 24; either way the
		// countdown restarts from the new length.
		if (ReadInt(task) < 999)
		{
			time = 24;
		}
		timeToSteam = time;
		timeRemaining = time;
	}
}
