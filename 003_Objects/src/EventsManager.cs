using System;
using UnityEngine;

/// <summary>Passes the game's events (a quest update, ...) on to whoever listens.</summary>
public class EventsManager : MonoBehaviour
{
	public static EventsManager Instance { get; private set; }

	/// <summary>Raised with each event notified.</summary>
	public event Action<object> OnNotify;

	private void Awake()
	{
		Instance = this;
	}

	private void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	public void Notify(object gameEvent)
	{
		OnNotify?.Invoke(gameEvent);
	}
}
