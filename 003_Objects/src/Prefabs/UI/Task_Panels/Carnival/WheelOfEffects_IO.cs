/*
 * Spins a seven-slice wheel so it lands on an effect chosen by the server. AttemptToSpinWheel
 * sends a request, and a successful reply reaches SpinWheel, which seeds the starting fill and the
 * spin function's cutoff from the effect's slice. FixedUpdate then adds the spin function's value
 * for each tick to a running total and writes it to the wheel image's fill amount. This continues
 * until ClosePanel clears spinnerActive. A reply that is not a success carrying wheel data logs an
 * analytics error and shows a dialogue instead.
 */
using GameAnalyticsSDK;
using Handlers.GameHandlers.TransitionHandlers;
using Prefabs.UI.Task_Panels.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Carnival;

public partial class WheelOfEffects_IO : TaskPanel
{
	[Separator("References", true)]
	[SerializeField]
	private Image wheel;

	[SerializeField]
	private ExponentialSpinFunction spinFunction;

	[SerializeField]
	private Button spinButton;

	[SerializeField]
	private TextMeshProUGUI ticketDisplay;

	[Separator("Sounds", true)]
	[SerializeField]
	private AudioClip wheelSpin;

	private bool spinnerActive;

	private int spinTimer;

	private float wheelSpeed;

	private EWheelEffects wheelEffect;

	private const byte NUMBER_OF_SLICE_ITERATIONS = 7;

	private const float SLICE_DEGREES = 360f / 7f;

	private const float SPIN_FUNCTION_CUTOFF = -0.005f;

	private const byte EXTRA_VOTES_ITERATION = 28;

	private const byte GAIN_TICKETS_ITERATION = 29;

	private const byte BOMB_ITERATION = 30;

	private const byte ROLLERCOASTER_SPEED_UP_ITERATION = 31;

	private const byte GLOBAL_PARTY_ITERATION = 32;

	private const byte CONCUSSION_ITERATION = 33;

	private const byte SPEED_BOOST_ITERATION = 34;

	private const float EXTRA_VOTES_SPIN_FUNCTION_CUTOFF_OFFSET = 15f;

	private const float GAIN_TICKETS_SPIN_FUNCTION_CUTOFF_OFFSET = 15.5f;

	private const float BOMB_SPIN_FUNCTION_CUTOFF_OFFSET = 16f;

	private const float ROLLERCOASTER_SPEED_UP_SPIN_FUNCTION_CUTOFF_OFFSET = 16.5f;

	private const float GLOBAL_PARTY_SPIN_FUNCTION_CUTOFF_OFFSET = 17f;

	private const float CONCUSSION_SPIN_FUNCTION_CUTOFF_OFFSET = 17.5f;

	private const float SPEED_BOOST_SPIN_FUNCTION_CUTOFF_OFFSET = 18f;

	protected override void OnEnable()
	{
		base.OnEnable();
		spinButton.gameObject.SetActive(true);
		UpdateTicketDisplays();
	}

	private void FixedUpdate()
	{
		if (spinnerActive)
		{
			wheelSpeed += spinFunction.GetSpinFunction(spinTimer);
			spinTimer++;
			wheel.fillAmount = wheelSpeed;
		}
	}

	private float GenerateInitialSpeedToLoopOver(byte numberOfPoints)
	{
		// Effects are grouped in blocks of seven, and the block decides the range of whole slices
		// drawn at random. For example, effect 30 gives loopIndex 4 and an integer from 29 to 34,
		// since the int overload of Random.Range excludes its maximum.
		int loopIndex = (int)wheelEffect / 7;
		float targetSlice = Random.Range(1 + loopIndex * 7, (loopIndex + 1) * 7);
		float sliceFraction = 360f / 7f / 360f;
		// Each slice is 1/7 of a full fill. The result removes 0.1 of a slice and then the first
		// spin step. For example, 29 slices gives 28.9 / 7, about 4.129, minus GetSpinFunction(0).
		return (targetSlice - 0.1f) * sliceFraction - spinFunction.GetSpinFunction(0);
	}

	private float GenerateLoopOffset()
	{
		// This adds the effect's position within its block of seven. For example, effect 30 gives
		// 2/7, about 0.286.
		return 360f / 7f / 360f * (float)((int)wheelEffect % 7);
	}

	public void AttemptToSpinWheel()
	{
		// Nothing is sent while a spin is running or when the player has fewer than one ticket.
		if (spinnerActive || CommunicationHandler.Instance.GetCarnivalPlayerTickets() < 1)
		{
			return;
		}
		Job job = Job.SendSingleJob(new CommunicationData<WheelOfEffectsData>(WheelOfEffectsData.Data, 7));
		job.OnComplete(delegate(Response response)
		{
			string result = Utilities.Utilities.ParseResponse(response?.ToString());
			bool spinStarted = false;
			// A spin starts only for a "success" reply whose data casts to the wheel data type.
			// Any other reply falls through to the analytics error and the dialogue.
			if (result == "success")
			{
				ResponseData data = response.data;
				CommunicationData<WheelOfEffectsData> wheelData = data as CommunicationData<WheelOfEffectsData>;
				if (wheelData != null)
				{
					spinStarted = true;
					WheelOfEffectsData wheelOfEffectsData = wheelData.Data;
					SpinWheel(wheelOfEffectsData.Wheel_Effect);
				}
			}
			if (!spinStarted)
			{
				GameAnalytics.NewErrorEvent(GAErrorSeverity.Info, "Could Not Spin Wheel");
				DialogueData errorDialogue = new DialogueData();
				errorDialogue.dialogueText = "Error in Spinning Wheel. <i>One of the chickens seems to have stolen the wheel!</i>";
				DialogueData dialogData = errorDialogue;
				DialogueTriggerManager.Instance.TriggerDialogue(dialogData);
			}
		});
	}

	private void UpdateTicketDisplays()
	{
		ticketDisplay.text = "Tickets: " + CarnivalHandler.Instance.DeserializedServerData.ToString();
	}

	public void SpinWheel(EWheelEffects _wheelEffect)
	{
		SoundPlayer.Instance.PlaySFX(wheelSpin);
		wheelEffect = _wheelEffect;
		spinnerActive = true;
		spinTimer = 0;
		spinButton.gameObject.SetActive(false);
		spinFunction.generateSpeedFunction = false;
		wheelSpeed = GenerateInitialSpeedToLoopOver(8) + GenerateLoopOffset();
		// The cutoff uses the same in-block offset as GenerateLoopOffset. For effect 30 it is
		// -0.005 + 2/7, about 0.281.
		spinFunction.spinCutOff = -0.005f + (float)((int)wheelEffect % 7) * (360f / 7f / 360f);
	}

	public void ClosePanel()
	{
		// Clearing spinnerActive stops FixedUpdate from changing the fill once the panel closes.
		spinnerActive = false;
		base.Close();
	}

	public static void PlayWheelEffectSFX(EWheelEffects _wheelEffect, bool skipEventSFXs = true)
	{
		// With the default skipEventSFXs, effects 28 and 29 (extra votes and gain tickets) get the
		// coin sound. Any other effect, or any call with skipEventSFXs false, goes to
		// WheelOfEffects.PlayWheelEffectSFX with skipping turned off.
		if (skipEventSFXs && ((int)_wheelEffect == EXTRA_VOTES_ITERATION || (int)_wheelEffect == GAIN_TICKETS_ITERATION))
		{
			SoundPlayer.Instance.PlayUniversalCoinSound();
		}
		else
		{
			WheelOfEffects.PlayWheelEffectSFX(_wheelEffect, false);
		}
	}
}
