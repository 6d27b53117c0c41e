using System.Reflection;
using Beebyte.Obfuscator;
using Handlers;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.GameManagers;
using UnityEngine;

/// <summary>
/// Receives Corruption mode events and handles artifacts and per-player corruption.
/// </summary>
public class CorruptionEvents : GameModeEvents<CorruptionManager, ECorruptionEvent>
{
	public override void OnGameModeEventReceive(ECorruptionEvent _ev, object[] _data)
	{
		switch (_ev)
		{
			case ECorruptionEvent.PICK_UP_ARTIFACT: PickupArtifact(_data); break;
			case ECorruptionEvent.CREATE_ARTIFACTS: CreateArtifacts(_data); break;
			case ECorruptionEvent.RESPAWN_ARTIFACT: RespawnArtifact(_data); break;
			case ECorruptionEvent.SPAWN_DYNAMIC_ARTIFACT: SpawnDynamicArtifact(_data); break;
			case ECorruptionEvent.CORRUPTION_STATE_CHANGE: UpdatePlayerCorruption(_data); break;
		}
	}

	/// <summary>
	/// Each handler takes the raw event payload array; its layout is set by whoever sends the
	/// event.
	/// </summary>
	[Obfuscation(Exclude = false)]
	[ReplaceLiteralsWithName]
	public void PickupArtifact(object[] _eventData)
	{
	}

	[Obfuscation(Exclude = false)]
	[ReplaceLiteralsWithName]
	public void CreateArtifacts(object[] _eventData)
	{
	}

	[Obfuscation(Exclude = false)]
	[ReplaceLiteralsWithName]
	public void RespawnArtifact(object[] _eventData)
	{
	}

	[Obfuscation(Exclude = false)]
	[ReplaceLiteralsWithName]
	public void SpawnDynamicArtifact(object[] _eventData)
	{
	}

	/// <summary>
	/// Applies a player's corruption change carried in the event payload.
	/// </summary>
	[Obfuscation(Exclude = false)]
	[ReplaceLiteralsWithName]
	public void UpdatePlayerCorruption(object[] _eventData)
	{
		// The payload: the player's user id, whether it is now corrupted. The local player's map shows it.
		if (GameManager.Instance == null || !(GameManager.Instance.GetPlayerEntity((string)_eventData[0]) is { } player))
			return;
		bool corrupted = (bool)_eventData[1];
		player.roleController.corruptionHandler.SetCorrupted(corrupted);
		if (player.IsLocal && master != null)
			master.RunVisualCorruptionChange(corrupted, true);
	}
}
