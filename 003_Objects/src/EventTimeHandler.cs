/*
 * Shows an upcoming event's sprite until its start time passes or ConfigManager reports no later
 * event; ShowEvent hands the stored start time to EventPopup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class EventTimeHandler : MonoBehaviour
{
	[SerializeField]
	private Image eventImage;
	[SerializeField]
	private EventPopup eventPopup;
	private DateTime scheduledTime;
	private bool runTimer;

	private void Update()
	{
		if (this.runTimer)
		{
			this.RunTimer();
		}
	}

	private void RunTimer()
	{
		DateTime currentDateTime = GameConnectionManager.GetCurrentDateTime();
		DateTime nextEventTime = ConfigManager.GetNextEventTime();
		// Stops when the start time is reached or when the next configured event time is not after
		// now.
		if (this.scheduledTime - currentDateTime <= TimeSpan.Zero || !(nextEventTime > currentDateTime))
		{
			this.StopTimer();
		}
	}

	public void SetEvent(DateTime time, Sprite sprite)
	{
		this.StopTimer();
		this.scheduledTime = time;
		this.eventImage.sprite = sprite;
		this.runTimer = true;
	}

	public void StopTimer()
	{
		this.runTimer = false;
		this.eventImage.sprite = null;
	}

	public void ShowEvent()
	{
		this.eventPopup.ShowEventPanel(this.scheduledTime);
	}
}
