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
		// The payload: the picker's user id, the artifact's position index, the corruption it adds. An artifact not
		// shown (picked up already) is not picked up again.
		if (GameManager.Instance == null || !(GameManager.Instance.GetPlayerEntity((string)_eventData[0]) is { } player))
			return;
		Artifact artifact = FindArtifact((int)_eventData[1]);
		if (artifact == null || !artifact.IsVisible())
			return;
		artifact.Hide();
		if (player.PlayerRole is ICorruptionRole role)
			role.OnArtifactCollected((int)_eventData[2]);

		// An artifact a crow corrupted corrupts its picker; the crow hears it corrupted someone.
		if (!artifact.IsCorrupted)
			return;
		UpdatePlayerCorruption(new object[] { player.UserID, true });
		if (artifact.CorruptedBy != null && artifact.CorruptedBy.PlayerRole is ICorruptionRole corrupter)
			corrupter.OnCorruptSomeone(player);
	}

	[Obfuscation(Exclude = false)]
	[ReplaceLiteralsWithName]
	public void CreateArtifacts(object[] _eventData)
	{
		// The payload: the position indexes of the fixed artifacts the game plays with; those show, the others hide.
		int[] positions = (int[])_eventData[0];
		foreach (Artifact artifact in Object.FindObjectsOfType<Artifact>())
		{
			if (artifact.IsDynamic)
				continue;
			if (System.Array.IndexOf(positions, artifact.GetPositionIndex()) >= 0)
				artifact.Show();
			else
				artifact.Hide();
		}
	}

	[Obfuscation(Exclude = false)]
	[ReplaceLiteralsWithName]
	public void RespawnArtifact(object[] _eventData)
	{
		// The payload: the position index of the artifact that shows again.
		FindArtifact((int)_eventData[0])?.Show();
	}

	[Obfuscation(Exclude = false)]
	[ReplaceLiteralsWithName]
	public void SpawnDynamicArtifact(object[] _eventData)
	{
		// The payload: the position index of a dynamic artifact, and where it shows.
		Artifact artifact = FindArtifact((int)_eventData[0]);
		if (artifact == null || !artifact.IsDynamic)
			return;
		artifact.transform.position = (Vector3)_eventData[1];
		artifact.Show();
	}

	/// <summary>The scene's artifact at the position index; null when there is none.</summary>
	private static Artifact FindArtifact(int positionIndex)
	{
		foreach (Artifact artifact in Object.FindObjectsOfType<Artifact>())
			if (artifact.GetPositionIndex() == positionIndex)
				return artifact;
		return null;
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
