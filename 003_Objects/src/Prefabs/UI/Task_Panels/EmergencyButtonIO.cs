/*
 * Drives an emergency button panel: presses are counted and forwarded to the parent
 * EmergencyPanelHandler, and each FixedUpdate shows either a cooldown countdown or a ready
 * message. Once the button has been pressed, the status labels are blanked every step and a
 * timeRemaining counter runs down to zero. OnEnable, Start and StartNewRound each reset the
 * counter and labels.
 */
using System;
using Handlers.GameHandlers;
using Handlers.GameHandlers.SpecialBehaviour;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels
{
	public class EmergencyButtonIO : MonoBehaviour
	{
		[SerializeField]
		protected GameObject button;

		private Image buttonSprite;

		[SerializeField]
		protected Sprite[] buttonImages;

		[SerializeField]
		private float buttonDownDuration;

		private float buttonSpringStartTime;

		private bool buttonDown;

		[SerializeField]
		private TextMeshProUGUI coolDownText;

		[SerializeField]
		private TextMeshProUGUI sabotageText;

		[SerializeField]
		private TextMeshProUGUI readyInText;

		[SerializeField]
		private TextMeshProUGUI readyText;

		[SerializeField]
		private TextMeshProUGUI notReadyText;

		[SerializeField]
		private TextMeshProUGUI leftText;

		public int pressedCounter;

		/// <summary>
		/// Cooldown in seconds; while above 0, FixedUpdate lowers it and shows it as a countdown.
		/// </summary>
		[NonSerialized]
		public float lockoutTimer;

		[NonSerialized]
		public float roundStartTime;

		[NonSerialized]
		public float timeRemaining;

		private AudioSource audioSource;

		public EmergencyPanelHandler parentEmergencyButtonPanelHandler;

		private void OnEnable()
		{
			if (audioSource == null)
			{
				audioSource = GetComponent<AudioSource>();
			}
			if (button != null)
			{
				buttonSprite = button.GetComponent<Image>();
			}
			if (parentEmergencyButtonPanelHandler != null)
			{
				StartNewRound(parentEmergencyButtonPanelHandler.emergencyTime);
			}
			pressedCounter = 0;
			leftText.text = string.Empty;
			readyInText.gameObject.SetActive(false);
			readyText.gameObject.SetActive(false);
			notReadyText.gameObject.SetActive(true);
		}

		private void Start()
		{
			if (parentEmergencyButtonPanelHandler != null)
			{
				StartNewRound(parentEmergencyButtonPanelHandler.emergencyTime);
			}
		}

		public void StartNewRound(float time)
		{
			// roundStartTime takes the current timeRemaining, and the labels go back to the
			// not-ready state until the next FixedUpdate picks one.
			roundStartTime = timeRemaining;
			pressedCounter = 0;
			leftText.text = string.Empty;
			readyInText.gameObject.SetActive(false);
			readyText.gameObject.SetActive(false);
			notReadyText.gameObject.SetActive(true);
		}

		public virtual void FixedUpdate()
		{
			buttonSpringStartTime += Time.deltaTime;
			if (lockoutTimer > 0f)
			{
				lockoutTimer -= Time.deltaTime;
				// The cast truncates, so 4.7 seconds left shows as 4 and the last second shows 0.
				leftText.text = string.Concat("Cooldown remaining: ", ((int)lockoutTimer).ToString());
				readyInText.gameObject.SetActive(true);
				readyText.gameObject.SetActive(false);
				notReadyText.gameObject.SetActive(false);
			}
			else
			{
				leftText.text = "Ready to Use!";
				readyInText.gameObject.SetActive(false);
				readyText.gameObject.SetActive(true);
				notReadyText.gameObject.SetActive(false);
			}
			// Until the first press the method ends here, leaving the cooldown or ready label in
			// view.
			if (pressedCounter == 0)
			{
				return;
			}
			// After a press, timeRemaining falls each step and is held at 0; the button sprite
			// goes to the first image either way, and the labels set above are cleared in the same
			// step.
			timeRemaining -= Time.deltaTime;
			if (timeRemaining < 0f)
			{
				timeRemaining = 0f;
				if (buttonSprite.sprite != buttonImages[0])
				{
					buttonSprite.sprite = buttonImages[0];
				}
			}
			else
			{
				buttonSprite.sprite = buttonImages[0];
			}
			leftText.text = string.Empty;
			readyInText.gameObject.SetActive(false);
			readyText.gameObject.SetActive(false);
			notReadyText.gameObject.SetActive(false);
		}

		public void ButtonPressed()
		{
			pressedCounter++;
			// Requires parentEmergencyButtonPanelHandler to be assigned; the press is passed on
			// with the local player.
			parentEmergencyButtonPanelHandler.CmdButtonPressed(GameHandler.Instance.SelfPlayer);
			if (audioSource != null)
			{
				audioSource.Play();
			}
		}

		public void ResetIO()
		{
			pressedCounter = 0;
		}

		public int GetPressedCount()
		{
			return pressedCounter;
		}
	}
}
