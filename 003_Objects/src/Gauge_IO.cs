/*
 * Runs a gauge minigame whose values are all normalized to 0..1. ResetTask, called on enable,
 * randomizes the start value, decay speed, goal band and required hold time. Each Update lowers
 * the gauge while it sits outside the goal band and adds to the time spent in goal while inside
 * it. PushButton raises the gauge and plays a clip picked from how close it now is to the goal.
 * CheckGoalCondition recolors the sign and drives the pitch and loop audio every frame, then
 * completes the task once enough time has built up. SetupUI maps the normalized values onto the
 * bar's canvas size.
 */
using System;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

public partial class Gauge_IO : TaskPanel
{
	/// <summary>  Orientation of the Gauge </summary>
	protected enum GaugeType
	{
		Horizontal,
		Vertical,
	}

	#region Variables

	[Separator("Refs", true)]
	[SerializeField] protected RectTransform gaugeRect;
	[SerializeField] protected Image          gauge;
	[Space(10)]
	[SerializeField] protected RectTransform goalSignRect;
	[SerializeField] protected Image         goalSign;
	[Space(10)]
	[SerializeField] protected Animator            highlightButtonAnim;
	[Space(10)]
	[SerializeField] protected GamepadTaskHelper gamepadTaskHelper;

	[Separator("Sound", true)]
	[SerializeField] protected AudioSource      soundSource;
	[SerializeField] protected AudioClip[]      sfx;
	[SerializeField] protected AnimationCurve   sfxCurvePitch;
	[SerializeField] protected AudioClip[]      inGoalSfx;
	[SerializeField] protected float            inGoalSfxDelay;
	[SerializeField] protected AudioSource      loopSource;
	[SerializeField] protected AudioClip        loop;
	[SerializeField] protected AnimationCurve   loopCurveVolume;
	[SerializeField] protected bool playBothInGoalSounds;
	[SerializeField] protected bool playFinalInGoalSound;

	[Separator("Tweakables", true)]
	[SerializeField] protected Color      goalSignColorDefault;
	[SerializeField] protected Color      goalSignColorIn;
	[SerializeField] protected GaugeType  gaugeType;
	[Space(20)]
	[SerializeField, MinMaxRange(0.5f, 10f ), Tooltip("The duration to achieve the minigame")]
	protected MinMaxRange inGoalDuration;
	[SerializeField, MinMaxRange(0.01f, 10f ), Tooltip("The speed to decrease the gauge")]
	protected MinMaxRange gaugeSpeedDecrease;
	[SerializeField, MinMaxRange(0f, 1f ), Tooltip("From 0 to 1, it will choose the value where the gauge will start decreasing")]
	protected MinMaxRange startGaugeValue;
	[Space(20)]
	[SerializeField, Range(0f, 1f)]
	protected float pushButtonPower;
	[Space(20)]
	[SerializeField, MinMaxRange(0f, 1f ), Tooltip("The position of the Goal/Sign in the bar from 0 (bottom) to 1 (top) value")]
	protected MinMaxRange goalPos;
	[SerializeField, MinMaxRange(0f, 1f ), Tooltip("The size of the Goal/Sign")]
	protected MinMaxRange goalWidth;
	[Space(20)]
	[SerializeField, Tooltip("Color of the gauge according to the distance from the goal")]
	protected Gradient fillingColor;

	protected float currentGaugeValue;
	protected float currentGaugeSpeedDecrease;

	protected float currentGoalPos;
	protected float currentGoalWidth;

	protected MinMaxRange goalLimits;

	protected float durationToStayInGoal;
	protected float durationStayedInGoal;

	protected bool hasValidateGoal;

	/// <summary>
	/// Inclusive band centred on currentGoalPos; e.g. pos 0.6 and width 0.2 give a band of 0.5 to
	/// 0.7.
	/// </summary>
	protected bool isInGoal
	{
		get
		{
			return currentGoalPos - currentGoalWidth / 2f <= currentGaugeValue
			    && currentGaugeValue <= currentGoalPos + currentGoalWidth / 2f;
		}
	}

	#endregion

	#region Monobehaviour

	/// <summary>
	/// The subscription is removed again in OnDisable, so repeated enable/disable cycles never
	/// stack handlers.
	/// </summary>
	protected override void OnEnable()
	{
		//- Listeners
		OnTaskCompleteWithBlackScreen.Subscribed += OnCompleteGoal;
		ResetTask();
	}

	protected virtual void OnDisable()
	{
		OnTaskCompleteWithBlackScreen.Subscribed -= OnCompleteGoal;
		StopSound();
	}

	protected virtual void Update()
	{
		if(isComplete) return;
		if(!hasValidateGoal)
		{
			//- Bird goes down unless we click
			if(!isInGoal)
			{
				//- Gauge Decay
				currentGaugeValue -= currentGaugeSpeedDecrease * Time.deltaTime;
				currentGaugeValue = Mathf.Max(0f, currentGaugeValue);
			}
			else
			{
				// Only ResetTask zeroes this, so leaving the band keeps the time already earned:
				// the target is total time in goal, not one unbroken stay.
				durationStayedInGoal += Time.deltaTime;
			}
		}

		CheckGoalCondition();

		//- UI
		SetupUI();
	}

	#endregion

	#region Behaviour

	/// <summary>
	/// Every run rerolls all values, so reopening the panel gives a new layout.
	/// </summary>
	protected void ResetTask()
	{
		currentGaugeValue       = UnityEngine.Random.Range(startGaugeValue.minValue, startGaugeValue.maxValue);
		currentGaugeSpeedDecrease = UnityEngine.Random.Range(gaugeSpeedDecrease.minValue, gaugeSpeedDecrease.maxValue);
		currentGoalPos            = UnityEngine.Random.Range(goalPos.minValue, goalPos.maxValue);
		currentGoalWidth          = UnityEngine.Random.Range(goalWidth.minValue, goalWidth.maxValue);

		goalLimits = new MinMaxRange(0f, 1f);

		//- Make sure the goal is not too close to the sides
		if(currentGoalPos - currentGoalWidth / 2f < goalLimits.minValue)
			currentGoalPos = goalLimits.minValue + currentGoalWidth / 2f;
		// Pulls the band back inside 0..1; e.g. pos 0.95 with width 0.2 would end at 1.05, so pos
		// becomes 0.9.
		if(currentGoalPos + currentGoalWidth / 2f > goalLimits.maxValue)
			currentGoalPos = goalLimits.maxValue - currentGoalWidth / 2f;

		durationToStayInGoal = UnityEngine.Random.Range(inGoalDuration.minValue, inGoalDuration.maxValue);
		durationStayedInGoal = 0f;

		hasValidateGoal = false;

		RefreshUI();
	}

	/// <summary>
	/// Values are measured from the bar's centre, hence the -0.5 shift to its start edge; e.g.
	/// barSize 400, pos 0.6, width 0.2 gives a sign at 0 that is 80 wide, and a gauge value of 0.5
	/// fills 200.
	/// </summary>
	protected void SetupUI()
	{
		var width   = UtilsUI.GetCanvasSize(gaugeRect).x;
		var height  = UtilsUI.GetCanvasSize(gaugeRect).y;
		var barSize = (gaugeType == GaugeType.Horizontal ? width : height);

		switch(gaugeType)
		{
			case GaugeType.Horizontal:
				gauge.rectTransform.SetWidth(barSize * currentGaugeValue);

				//- Set Position of the Sign on the bar
				var posX = barSize * (-0.5f + (currentGoalPos - currentGoalWidth / 2f));
				goalSignRect.SetPosX(posX);
				goalSignRect.SetWidth(barSize * currentGoalWidth);
				break;
			case GaugeType.Vertical:
				gauge.rectTransform.SetHeight(barSize * currentGaugeValue);

				//- Set Position of the Sign on the bar
				var posY = barSize * (-0.5f + (currentGoalPos - currentGoalWidth / 2f));
				goalSignRect.SetPosY(posY);
				goalSignRect.SetHeight(barSize * currentGoalWidth);
				break;
		}
	}

	protected void RefreshUI()
	{
		SetupUI();
		// The highlight animator is switched on at every reset so the button draws attention.
		highlightButtonAnim.SetBool("On", true);
	}

	public virtual void PushButton()
	{
		if(isComplete) return;

		if(hasValidateGoal)
		{
			/// In Goal Victory Ratio (max 25f)
			var             multiplier = 25f;
			// The pitch, value²·25, is the same on every pass, so the loop calls PlayInGoalSound
			// once per clip in inGoalSfx; e.g. value 0.8 gives 16.
			foreach (var VARIABLE in inGoalSfx) // Play all in goal Sounds
			{
				/// (X*X)*Multiplier
				var pitch = (currentGaugeValue * currentGaugeValue) * multiplier;
				PlayInGoalSound(pitch);
			}
		}
		else
		{
			// Each push adds a fixed step, capped so the gauge never goes past full.
			currentGaugeValue += pushButtonPower;
			currentGaugeValue = Mathf.Min(1f, currentGaugeValue);

			//- Setup the Pitch sound ratio according to the Remain ratio within the gauge
			var pitch = RatioDistanceFromGoal();
			// The ratio reaches 1 when the gauge sits exactly on the goal position, so closer
			// pushes pick later clips.
			PlaySound(pitch);
		}

		SetupUI();
	}

	/// <summary>
	/// Gamepad navigation and the custom cursor are toggled against the system cursor, so only one
	/// pointer shows at a time.
	/// </summary>
	protected virtual void SetControllerNav(bool set)
	{
		gamepadTaskHelper.SetControllerNav(set);
		GamepadCursor.hide = set;
		Cursor.visible = !set;
	}

	protected void CheckGoalCondition()
	{
		//- Check if we are still in Goal
		if(!isInGoal)
		{
			goalSign.color = goalSignColorDefault;
			// Pitch goes back to normal outside the goal so the push clips play unshifted.
			soundSource.pitch = 1f;           //- Reset Soundpitch
			StopLoop();
		}
		else
		{
			goalSign.color = goalSignColorIn;
			var pitch = RatioDistanceFromGoal();
			// AnimationCurve.length is the curve's key count, so the time wraps between 0 and that
			// count. The result never drops below 1, so being in goal can only raise the pitch.
			pitch = Mathf.Max(
				1f,
				sfxCurvePitch.Evaluate(Time.time % sfxCurvePitch.length) * pitch
			);
			soundSource.pitch = pitch;        //- Setup Pitch sound
			PlayLoop();
		}

		//- Check if we have stayed enough in this goal
		if(durationStayedInGoal >= durationToStayInGoal)
		{
			// Once this flag is set, Update stops both decay and time counting, and PushButton
			// switches to the in-goal sounds.
			hasValidateGoal = true;
			OnCompleteGoal();
		}
	}

	/// <summary>The goal is held long enough: the task completes and the panel closes (once; later calls do nothing).</summary>
	protected virtual void OnCompleteGoal()
	{
		CompleteTask();
	}

	#endregion

	#region Utils

	/// <summary>
	/// pushButtonPower cancels out, so the result is 1 - (goal - value)/(1 - value); e.g. value 0.2
	/// and goal 0.6 give 1 - 0.4/0.8 = 0.5. Values above the goal give more than 1.
	/// </summary>
	protected float RatioDistanceFromGoal()
	{
		//- If we push this much, we will get to the goal position
		var v = currentGoalPos - currentGaugeValue;

		var max   = (1f - currentGaugeValue) / pushButtonPower;
		var nb    = v / pushButtonPower;
		var ratio = 1f - nb / max;
		return ratio;
	}

	protected void PlaySound(float pitch)
	{
		if(sfx.Length > 0)
		{
			// The cast truncates and Min caps the index at the last clip, so large pitches reuse
			// the final sound.
			int i = (int)Mathf.Min(
				Remap(0f, 7f, 0, sfx.Length, pitch),
				sfx.Length - 1
			);
			soundSource.PlayOneShot(sfx[i]);
		}
	}
	protected void PlayInGoalSound(float pitch)
	{
		if(inGoalSfx.Length > 0)
		{
			int i = (int)Mathf.Min(
				inGoalSfxDelay *
				Remap(
					0f,
					inGoalSfxDelay,
					0,
					inGoalSfx.Length,
					pitch
				),
				inGoalSfx.Length - 1
			);

			// The computed index is used only in this branch; when neither flag is set, nothing
			// plays.
			if(playBothInGoalSounds)
			{
				soundSource.PlayOneShot(inGoalSfx[i]);
			}
			else if(playFinalInGoalSound)
			{
				PlayFinalInGoalSound(pitch);
			}
		}
	}
	protected void StopSound()
	{
		soundSource.Stop();
		StopLoop();
	}
	protected void PlayFinalInGoalSound(float pitch)
	{
		var i = (int)(inGoalSfxDelay * Remap(
			0f,
			inGoalSfxDelay,
			1,
			3,
			pitch));

		// The clamp keeps the index between 1 and the clip count, and the -1 turns it into a valid
		// zero-based array slot.
		soundSource.PlayOneShot(inGoalSfx[Mathf.Clamp(i, 1, inGoalSfx.Length) - 1]);
	}
	protected void PlayLoop()
	{
		// Restarts only when stopped or set to another clip, so calling this every frame does not
		// retrigger the loop.
		if(!loopSource.isPlaying || loopSource.clip != loop)
		{
			loopSource.clip = loop;
			loopSource.loop = true;
			// The pitch is copied only at start, so later pitch changes on soundSource do not
			// reach a loop that is already playing.
			loopSource.pitch = soundSource.pitch;
			loopSource.Play();
		}
	}
	protected void StopLoop()
	{
		loopSource.Stop();
	}
	#endregion
}
