using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

/// <summary>
/// The bombs of a level: which levels use darts (or gas darts) instead, where the last bomb was
/// put, and the tutorial's firsts (first bomb put, first slow-down, first detonation).
/// </summary>
public class BombsManager : MonoBehaviour
{
	[SerializeField]
	private List<string> dartsLevels = new List<string>();

	[SerializeField]
	private List<string> gasDartsLevels = new List<string>();

	public static bool IsFirstTimeBombSpawned;

	public static bool IsFirstTimeSlowedDown;

	public static bool IsFirstTimeDetonated;

	/// <summary>Whether bombs go off (and darts slow down) only when the player sets them off.</summary>
	public static bool IsManualExplode { get; private set; }

	public static bool IsManualSlowDown { get; private set; }

	/// <summary>The room the last bomb was put in.</summary>
	public string BombRoomID { get; private set; }

	public bool IsUsingDartsInsteadOfBombs(string _levelMapping)
	{
		return this.dartsLevels.Contains(_levelMapping) || this.gasDartsLevels.Contains(_levelMapping);
	}

	public bool IsUsingGasDartsAsDefault(string _levelMapping)
	{
		return this.gasDartsLevels.Contains(_levelMapping);
	}

	public static void ManualExplode()
	{
		IsManualExplode = true;
	}

	public static void ManualSlowDown()
	{
		IsManualSlowDown = true;
	}

	/// <summary>A bomb is put in the room the player entered.</summary>
	public void OnPlayerEnterRoom(PlayableEntity _player)
	{
		this.BombRoomID = _player.GetRoomID();
		IsFirstTimeBombSpawned = true;
	}
}
