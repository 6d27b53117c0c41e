/*
 * Polls once per frame whether a gamepad is current, and tells every registered IGamepadCursor
 * only when that state changes. A single lazily found or created instance holds the subscriber
 * list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Watches for a gamepad being plugged in or out and tells the panels that asked (each frame's
/// check on the player loop).
/// </summary>
public class GamepadConnectionMonitor : MonoBehaviour
{
	private static GamepadConnectionMonitor instance;

	private readonly List<GamepadCursor.IGamepadCursor> callbacks = new List<GamepadCursor.IGamepadCursor>();

	private bool wasConnected;

	public static GamepadConnectionMonitor Instance
	{
		get
		{
			// Looks in the scene first and creates a new GameObject only if none exists.
			if (instance == null)
			{
				instance = FindObjectOfType<GamepadConnectionMonitor>();
				if (instance == null)
					instance = new GameObject(nameof(GamepadConnectionMonitor)).AddComponent<GamepadConnectionMonitor>();
			}
			return instance;
		}
	}

	public static bool IsGamepadConnected() => Gamepad.current != null;

	public void AddGamepadConnectionStatusCallback(GamepadCursor.IGamepadCursor callback)
	{
		// Null and duplicate registrations are ignored, so each cursor is told at most once per
		// change.
		if (callback != null && !callbacks.Contains(callback))
			callbacks.Add(callback);
	}

	public void RemoveGamepadConnectionStatusCallback(GamepadCursor.IGamepadCursor callback)
	{
		callbacks.Remove(callback);
	}

	private void Awake()
	{
		// Seeding the state here stops the first Update from reporting a change that already held
		// at start.
		wasConnected = IsGamepadConnected();
	}

	private void Update()
	{
		bool connected = IsGamepadConnected();
		if (connected == wasConnected)
			return;
		wasConnected = connected;
		// Iterates a snapshot, so a callback may add or remove cursors without breaking the loop.
		foreach (GamepadCursor.IGamepadCursor callback in callbacks.ToArray())
		{
			if (connected)
				callback.OnGamepadConnected();
			else
				callback.OnGamepadDisconnected(false);
		}
	}
}
