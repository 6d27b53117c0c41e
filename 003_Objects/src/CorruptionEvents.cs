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
	}
}
