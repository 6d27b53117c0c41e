/*
 * Runs a timed send panel. OnEnable sets a start time, and FixedUpdate counts the on-screen number
 * down from 3 to 0, one second at a time, with a sound on each step. Once four seconds have
 * passed, the panel sends its game event. SendingSignal completes the task if that time has passed
 * and otherwise plays the send animation; ResetIO stops the countdown.
 */
using Cysharp.Threading.Tasks;
using GameAnalyticsSDK;
using Photon.Pun;
using Prefabs.UI.Task_Panels.Common;
using Systems.SFX_Management;
using Systems.Tasks_Management;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels
{
	public class SendSignal_IO : TaskPanel
	{
		[SerializeField] private Slider _slider;
		[SerializeField] private GameObject _button;
		[SerializeField] private GameObject _signal;
		[SerializeField] private TextMeshProUGUI text;
		/// <summary>The panel's backgrounds, one for each player's actor number.</summary>
		[SerializeField] private Sprite[] miscSprites;

		//Animations
		private Animator signalAnimator;
		private Image buttonImage;

		//Main Variables
		private float startTime;
		public int timeRemaining;
		private bool isActivated;

		//For Sounds
		private bool isSent;

		protected override void Awake()
		{
			base.Awake();
			timeRemaining = 3;
		}

		protected override void OnEnable()
		{
			var localPlayer = PhotonNetwork.LocalPlayer;
			// miscSprites needs an entry at the local player's actor number.
			GetComponent<Image>().sprite = miscSprites[localPlayer.ActorNumber];

			isActivated = true;
			signalAnimator = _signal.GetComponent<Animator>();
			buttonImage = _button.GetComponent<Image>();
			timeRemaining = 3;
			text.text = $"Sending Signal <color=brown>{timeRemaining}</color>...";
			startTime = Time.realtimeSinceStartup;

			// The start moves 1.5 s later, minus the voice playback delay in whole seconds: a 2500
			// ms delay truncates to 2, so startTime ends 0.5 s before now.
			var differenceFix = (int)(PlayfieldVoice.PlaybackDelay / 1000f);
			startTime += 1.5f;
			startTime -= differenceFix;
		}

		public void ResetIO()
		{
			_slider.value = 0;
			_button.SetActive(false);
			_signal.SetActive(false);
			isActivated = false;

			if (text != null) text.text = "Signal was Sent";
		}

		private void FixedUpdate()
		{
			if (!isActivated)
				return;

			// Within four seconds of startTime the countdown runs; after that, every fixed step
			// sends the game event until ResetIO clears isActivated.
			if (startTime + 4f > Time.realtimeSinceStartup)
			{
				text.text = $"Sending Signal <color=brown>{timeRemaining}</color>...";

				// Each one-second window fires at most once because it also needs the matching
				// timeRemaining: at startTime + 1.2 with 3 left, the sound plays and 2 appears on
				// the next step.
				if (Time.realtimeSinceStartup >= startTime + 1f
						&& Time.realtimeSinceStartup < startTime + 2f
						&& timeRemaining == 3)
				{
					var audioSource = GetComponent<AudioSource>();

					if (audioSource != null)
						audioSource.Play();

					timeRemaining = 2;
				}
				else if (Time.realtimeSinceStartup >= startTime + 2f
						 && Time.realtimeSinceStartup < startTime + 3f
						 && timeRemaining == 2)
				{
					var audioSource = GetComponent<AudioSource>();

					if (audioSource != null)
						audioSource.Play();

					timeRemaining = 1;
				}
				else if (Time.realtimeSinceStartup >= startTime + 3f
						 && Time.realtimeSinceStartup < startTime + 4f
						 && timeRemaining == 1)
				{
					var audioSource = GetComponent<AudioSource>();

					if (audioSource != null)
						audioSource.Play();

					timeRemaining = 0;
				}
			}
			else
				CheckWinCondition();
		}

		private void CheckWinCondition()
			=> gameObject.SendGameEvent();

		/// <summary>
		/// Locks the button and sets isSent on the first call; later calls find the flag already
		/// set.
		/// </summary>
		private void SignalSent()
		{
			if (_button.GetComponent<Button>().interactable)
				_button.GetComponent<Button>().interactable = false;

			if (isSent)
				return;

			isSent = true;
		}

		public void SendingSignal()
		{
			// The same four-second mark that FixedUpdate uses decides whether this press completes
			// the task now.
			var sending = startTime + 4f <= Time.realtimeSinceStartup;

			if (sending)
			{
				SignalSent();
				SendAnalytics();
				CompleteTask();
				return;
			}

			if (_button.GetComponent<Button>().interactable)
				_button.GetComponent<Button>().interactable = false;

			// Before that mark the press only locks the button, plays the collapse animation and
			// shows the signal object.
			signalAnimator.Play(Animator.StringToHash("Congrats_Signal_TX_Btn_Collapse"));
			_signal.SetActive(true);
		}

		public void OverrideTime(float time, string id)
		{
			// time is truncated to whole seconds and the windows restart from now: with 3 left and
			// time 1.0, 2 remains, the first window no longer fires, and the second and third
			// windows bring the count to 1 and then 0.
			timeRemaining -= (int)time;
			startTime = Time.realtimeSinceStartup;

			text.text = $"Sending Signal <color=brown>{timeRemaining}</color>...";
		}
	}
}
