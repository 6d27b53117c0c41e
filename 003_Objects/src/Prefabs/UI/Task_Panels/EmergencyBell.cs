/*
 * An emergency panel whose bell swings on every fixed step. RingBell toggles ringing, and while
 * ringing holds with the anchor's rotation z between -20 and 20, the ring clip plays and the bell
 * becomes usable. A usable bell shows the emergency button, the bell button and a countdown from
 * timeRemaining; after 20 seconds of use it turns unusable and stops ringing until RingBell is
 * called again. The status text is refreshed each step from session data when in a lobby, or from
 * the electricity state outside one.
 */
using Prefabs.UI.Task_Panels.Common;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels;

public class EmergencyBell : EmergencyButtonIO
{
	[SerializeField]
	private AudioSource source;

	[SerializeField]
	private RectTransform bellAnchor;

	[SerializeField]
	private AudioClip ringClip;

	[SerializeField]
	private TextMeshProUGUI statusText;

	[SerializeField]
	private TextMeshProUGUI remainingText;

	[SerializeField]
	private string meetingText;

	[SerializeField]
	private string meetingTextKey;

	private bool ringing;

	private bool movingLeft = true;

	private bool bellUsable;

	/// <summary>
	/// Seconds the bell has been usable; once past 20, the bell is switched off.
	/// </summary>
	private float bellDisableDelay;

	private float rotZ;

	private bool usedDuringPanel;

	private string[] statusTexts;

	/// <summary>The emergency button the bell shows (scaled to nothing while the bell is unusable).</summary>
	[SerializeField]
	private Transform emergencyButton;

	/// <summary>The button that rings the bell.</summary>
	[SerializeField]
	private Button bellButton;

	/// <summary>The meeting time text shown last.</summary>
	private string meetingTime;

	/// <summary>On a switch to the gamepad the bell's button is selected, so the pad can press it.</summary>
	private void GamepadHelper_ControllerSwitched(bool usingGamepad)
	{
		if (usingGamepad && bellButton != null && bellButton.interactable && EventSystem.current != null)
			EventSystem.current.SetSelectedGameObject(bellButton.gameObject);
	}

	private void Awake()
	{
		SetRinging(state: false);
	}

	private void OnEnable()
	{
		// Each opening starts unusable, and the status shows the session value for meetingTextKey
		// when meetingText is empty.
		bellUsable = false;
		statusText.text = (meetingText.Length == 0) ? Main.M.Session.Get(meetingTextKey) : meetingText;
	}

	public override void FixedUpdate()
	{
		if (ringing)
		{
			if (rotZ.Between(-20f, 20f))
			{
				SetRinging(state: true);
				if (!bellUsable)
				{
					bellUsable = true;
					emergencyButton.localScale = new Vector3(1f, 1f, 1f);
					bellDisableDelay = 0f;
				}
				// The text and meetingTime both get the formatted timeRemaining.
				remainingText.text = (meetingTime = "Emergency Interrupt " + StringFormating.GetTimePlayedShort(timeRemaining));
			}
			else
			{
				SetRinging(state: false);
			}
		}
		if (bellUsable)
		{
			// Removing before adding keeps a single handler, even though this runs on every usable
			// step.
			GamepadHelper.ControllerSwitched -= GamepadHelper_ControllerSwitched;
			GamepadHelper.ControllerSwitched += GamepadHelper_ControllerSwitched;
			bellButton.gameObject.SetActive(true);
			bellButton.interactable = true;
		}
		else
		{
			bellButton.gameObject.SetActive(false);
			emergencyButton.localScale = new Vector3(0f, 0f, 0f);
		}
		remainingText.enabled = bellUsable;
		if (bellDisableDelay > 20f)
		{
			bellUsable = false;
			bellButton.interactable = false;
			remainingText.enabled = false;
			// SetRinging(false) also clears ringing, so the bell stays off until RingBell toggles
			// it.
			SetRinging(state: false);
		}
		// rotZ is the quaternion's z component, not degrees; the bell turns +2 degrees per step
		// until rotZ reaches 0.03, then -2 until it is at or below -0.05.
		rotZ = bellAnchor.rotation.z;
		if (movingLeft)
		{
			movingLeft = rotZ < 0.03f;
		}
		else
		{
			movingLeft = rotZ <= -0.05f;
		}
		bellAnchor.eulerAngles = bellAnchor.eulerAngles + new Vector3(0f, 0f, movingLeft ? 2 : (-2));
		if (bellUsable)
		{
			bellDisableDelay += Time.deltaTime;
		}
		if (Main.M.Steam.InLobby())
		{
			if (!statusText.text.Equals(meetingTextKey) && !statusText.text.Equals(meetingText) && statusText.text.Length > 0 && Main.M.Steam.IsConnected && !Main.M.Steam.IsSessionHost() && (VPS.State.Has(VPS.HasCalledMeeting) || VPS.State.Has(VPS.TriggeredCommandCenterPower)))
			{
				statusText.text = "Internal comms offline";
			}
			// Session data for the key wins; otherwise the text is meetingText, or the key itself
			// when meetingText is empty.
			statusText.text = ((Main.M.Session.GetSessionDataCount(meetingTextKey) > 0) ? Main.M.Session.Get(meetingTextKey) : ((meetingText.Length == 0) ? meetingTextKey : meetingText));
			// A usable bell shows meetingText rather than the bare key.
			if (bellUsable && statusText.text.Equals(meetingTextKey))
			{
				statusText.text = meetingText;
			}
		}
		else
		{
			statusText.text = ElectricalTree.ActivateElectricity ? meetingText : "Offline";
		}
	}

	public void RingBell()
	{
		ringing = !ringing;
	}

	private void SetRinging(bool state)
	{
		// The assignment stores state in ringing and tests it; the clip restarts only when the
		// source is not already playing.
		if (ringing = state)
		{
			if (!source.isPlaying)
			{
				source.clip = ringClip;
				source.Play();
			}
		}
		else
		{
			source.Stop();
		}
	}
}
