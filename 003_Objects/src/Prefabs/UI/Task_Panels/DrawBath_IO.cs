using Coffee.UIParticleExtensions;
using GameAnalyticsSDK;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels;

/// <summary>
/// Bath task: a tap kept open for timeToSteam seconds makes steam, and the task completes when the
/// overlay alpha reaches 0.5.
/// </summary>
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

	private float startTime;

	private float timeRemaining;

	/// <summary>
	/// Unlike the other fields, waterOn and startTime are cleared again on every opening by
	/// ResetIO.
	/// </summary>
	private bool waterOn = false;

	private bool completed;

	[SerializeField]
	private Vector3 tubWaterStartPos;

	[SerializeField]
	private GamepadTaskHelper gamepadTaskHelper;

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
		leftKnob.raycastTarget = false;
		rightKnob.raycastTarget = false;
		// startTime 0 means the water has not started, so FixedUpdate treats the next frame with
		// water on as the first one.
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
			// This runs after ResetIO, so the Steam flag starts each session set.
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
			// The tub water sits at a fixed offset while filling and goes back to its start
			// position when the water is off.
			tubWater.localPosition = -Vector3.one;
			if (startTime == 0f)
			{
				startTime = Time.time;
				water.SetActive(true);
				GameObject gameObject = water.transform.GetChild(0).gameObject;
				GameObject gameObject2 = water.transform.GetChild(1).gameObject;
				gameObject.UIParticlePlay(false);
				gameObject2.UIParticlePlay(false);
			}
			// Counts down in fixed steps, so the run time does not depend on the frame rate.
			timeRemaining -= Time.fixedDeltaTime;
			if (timeRemaining <= 0f)
			{
				// The steam object needs at least 19 children, indices 0 to 18, or GetChild
				// throws.
				GameObject gameObject3 = steam.transform.GetChild(0).gameObject;
				GameObject gameObject4 = steam.transform.GetChild(1).gameObject;
				GameObject gameObject5 = steam.transform.GetChild(2).gameObject;
				GameObject gameObject6 = steam.transform.GetChild(3).gameObject;
				GameObject gameObject7 = steam.transform.GetChild(4).gameObject;
				GameObject gameObject8 = steam.transform.GetChild(5).gameObject;
				GameObject gameObject9 = steam.transform.GetChild(6).gameObject;
				GameObject gameObject10 = steam.transform.GetChild(7).gameObject;
				GameObject gameObject11 = steam.transform.GetChild(8).gameObject;
				GameObject gameObject12 = steam.transform.GetChild(9).gameObject;
				GameObject gameObject13 = steam.transform.GetChild(10).gameObject;
				GameObject gameObject14 = steam.transform.GetChild(11).gameObject;
				GameObject gameObject15 = steam.transform.GetChild(12).gameObject;
				GameObject gameObject16 = steam.transform.GetChild(13).gameObject;
				GameObject gameObject17 = steam.transform.GetChild(14).gameObject;
				GameObject gameObject18 = steam.transform.GetChild(15).gameObject;
				GameObject gameObject19 = steam.transform.GetChild(16).gameObject;
				GameObject gameObject20 = steam.transform.GetChild(17).gameObject;
				GameObject gameObject21 = steam.transform.GetChild(18).gameObject;
				water.SetActive(false);
				water.UIParticleStop(true);
				steam.SetActive(true);
				gameObject3.UIParticlePlay(false);
				gameObject4.UIParticlePlay(false);
				gameObject5.UIParticlePlay(false);
				gameObject6.UIParticlePlay(false);
				gameObject7.UIParticlePlay(false);
				gameObject8.UIParticlePlay(false);
				gameObject9.UIParticlePlay(false);
				gameObject10.UIParticlePlay(false);
				gameObject11.UIParticlePlay(false);
				gameObject12.UIParticlePlay(false);
				gameObject13.UIParticlePlay(false);
				gameObject14.UIParticlePlay(false);
				gameObject15.UIParticlePlay(false);
				gameObject16.UIParticlePlay(false);
				gameObject17.UIParticlePlay(false);
				gameObject18.UIParticlePlay(false);
				gameObject19.UIParticlePlay(false);
				gameObject20.UIParticlePlay(false);
				gameObject21.UIParticlePlay(false);
			}
			else
			{
				// Gravity on the water particles grows as time runs out. With timeRemaining at 5.5
				// it is 5.5, and at 0 it is 11.
				float num = 5.5f + (5.5f - timeRemaining / 5.5f * 5.5f);
				water.UISetGravity(new Vector2(0f, 0f - num));
			}
			// This works out to 255 * timeRemaining / timeToSteam. The knobs fade from white
			// toward red, and past zero the value goes negative.
			float num2 = 255f + (timeRemaining / timeToSteam * 255f - 255f);
			leftKnob.color = new Color(1f, num2 / 255f, num2 / 255f, 1f);
			rightKnob.color = new Color(1f, num2 / 255f, num2 / 255f, 1f);
			leftKnob.transform.Rotate(Vector3.forward * 50f * Time.deltaTime);
			if (timeRemaining <= 0f)
			{
				rightKnob.transform.Rotate(Vector3.forward * 50f * Time.deltaTime);
				waterAnimator.SetBool("Steam", true);
				steamCanvas.alpha += 0.015f * Time.deltaTime;
				steamOverlayCanvas.alpha += 0.015f * Time.deltaTime;
				// The completed flag makes Completed run once, and FixedUpdate returns early from
				// then on.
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
			// Stopping within 1.5 seconds of starting replays the stream children once. A longer
			// run just hides the water.
			if (startTime != 0f)
			{
				if (Time.time - startTime < 1.5f)
				{
					water.SetActive(true);
					GameObject gameObject23 = water.transform.GetChild(0).gameObject;
					GameObject gameObject24 = water.transform.GetChild(1).gameObject;
					water.SetActive(false);
					water.UIParticleStop(true);
					gameObject23.UIParticlePlay(false);
					gameObject24.UIParticlePlay(false);
				}
				else
				{
					water.SetActive(false);
				}
				startTime = 0f;
			}
			leftKnob.transform.Rotate(Vector3.forward * -50f * Time.deltaTime);
			rightKnob.transform.Rotate(Vector3.forward * -50f * Time.deltaTime);
		}
	}

	/// <summary>
	/// Each knob toggles on its own, but waterOn takes the state of the last knob clicked, so
	/// turning one knob off stops the water even if the other is on. raycastTarget is used as each
	/// knob's on or off state.
	/// </summary>
	public void TurnWaterOn(bool isRight)
	{
		if (completed)
		{
			return;
		}
		if (isRight)
		{
			waterOn = !rightKnob.raycastTarget;
			rightKnob.raycastTarget = !rightKnob.raycastTarget;
			if (rightKnob.raycastTarget)
			{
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
		// The loop sound plays while either knob is on and stops only when both are off.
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
		// Unless ReadInt gives at least 999 for this task, the time passed in is replaced by 24
		// seconds.
		if (ReadInt(task) < 999)
		{
			time = 24;
		}
		timeToSteam = time;
		timeRemaining = time;
	}
}
