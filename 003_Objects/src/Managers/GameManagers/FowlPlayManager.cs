/*
 * Keeps one record per player ID holding an identity, a target, a note count, kills and a
 * ghost-or-disconnected flag. Start rebuilds the records from the game manager's player list, and
 * the events module writes identities, targets and notes through the public update methods, which
 * create records for unknown IDs. Deaths and quits mark the record as a ghost and recheck targets
 * at once, and each update rechecks them too.
 */
using System.Collections.Generic;
using Assets.Scripts.Managers.ConnectionManagers;
using Assets.Scripts.Objects;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.SpecialBehaviour;
using Handlers.PrefabAttachedHandlers;
using Objects;

namespace Managers.GameManagers
{
	public class FowlPlayManager : GameModeManager, IGameMode, IGameModeUpdatable
	{
		private FowlPlayEvents eventsModule;

		/// <summary>
		/// Keyed by user ID; each record's target is another user ID in this same map.
		/// </summary>
		public Dictionary<string, FowlPlayPlayerHandler> fowlPlayers;

		public FowlPlayNotesHandler notesHandler;

		public void OnGameModePreload()
		{
			// Start, stop and the death handlers use this map without a null check, so preload
			// must run before them.
			fowlPlayers = new Dictionary<string, FowlPlayPlayerHandler>();
		}

		public void OnGameModeLoad(GameModeUI _ui)
		{
			eventsModule = new FowlPlayEvents { Owner = this };
			eventsModule.Listen();
		}

		public void OnGameModeUnload()
		{
			eventsModule?.StopListening();
			eventsModule = null;
		}

		/// <summary>Each player of the match gets its record: no identity, target or note yet.</summary>
		public void OnGameModeStart()
		{
			// Clearing drops any records the events wrote before start; a repeated user ID keeps
			// only its last record.
			fowlPlayers.Clear();
			foreach (PlayableEntity player in GameManager.Instance.playerEntities)
				fowlPlayers[player.UserID] = new FowlPlayPlayerHandler();
		}

		public void OnGameModeStop()
		{
			if (notesHandler != null)
				notesHandler.ClosePanel();
			fowlPlayers.Clear();
		}

		public void OnGameModeUpdate()
		{
			CheckTargets();
		}

		/// <summary>A target that is dead or gone (or no player of the match) is no target any more.</summary>
		private void CheckTargets()
		{
			// Only record fields change here, not the map itself, so setting a target while
			// iterating its values is allowed.
			foreach (FowlPlayPlayerHandler player in fowlPlayers.Values)
				if (player.target != null && (!fowlPlayers.TryGetValue(player.target, out FowlPlayPlayerHandler target) || target.isGhostOrDC))
					player.target = null;
		}

		public void OnReconnectGame(ReconnectionData _data)
		{
		}

		public void OnReconnectLocalPlayer(ReconnectionData _data)
		{
		}

		public void OnReconnectOtherPlayers(ReconnectionData _data)
		{
		}

		public void OnSpectatorInfoReceived(SpectatorInfo _data, object[] _additionalData)
		{
		}

		public void OnPlayerDeath(bool _isKillerKnown, PlayableEntity _killer, PlayableEntity _killed)
		{
			// A kill counts only when the killer has a record; the victim is then handled like any
			// other death.
			if (_killer != null && fowlPlayers.TryGetValue(_killer.UserID, out FowlPlayPlayerHandler killer))
				killer.kills++;
			OnPlayerSpecialDeath(_killed, EDeathReason.None);
		}

		public void OnPlayerSpecialDeath(PlayableEntity _killed, EDeathReason _deathReason)
		{
			if (_killed != null && fowlPlayers.TryGetValue(_killed.UserID, out FowlPlayPlayerHandler killed))
				killed.isGhostOrDC = true;
			// Rechecking now drops targets aimed at the dead player without waiting for the next
			// update.
			CheckTargets();
		}

		public void OnPlayerQuit(PlayableEntity _leaver)
		{
			OnPlayerSpecialDeath(_leaver, EDeathReason.None);
		}

		public void OnGameModeEventReceive(EFowlPlayEvent _ev, object[] _data)
		{
			eventsModule?.OnGameModeEventReceive(_ev, _data);
		}

		public void UpdateIdentity(string playerId, FowlIdentity identity)
		{
			GetPlayer(playerId).identity = identity;
		}

		public void UpdateTarget(string playerId, string target, int notes)
		{
			FowlPlayPlayerHandler player = GetPlayer(playerId);
			// The note count is replaced by the given value, not added to.
			player.target = target;
			player.notes = notes;
		}

		public void AddNote(string playerId)
		{
			GetPlayer(playerId).notes++;
		}

		/// <summary>The player's record, made on first use.</summary>
		private FowlPlayPlayerHandler GetPlayer(string playerId)
		{
			// Creating the map here lets updates arriving before preload still be kept.
			fowlPlayers ??= new Dictionary<string, FowlPlayPlayerHandler>();
			if (!fowlPlayers.TryGetValue(playerId, out FowlPlayPlayerHandler player))
				fowlPlayers[playerId] = player = new FowlPlayPlayerHandler();
			return player;
		}

		private void OnPlayerLeft(Photon.Realtime.Player player)
		{
			// Does the same as a quit, but looks the record up by the network player's user ID.
			if (player != null && fowlPlayers.TryGetValue(player.UserId, out FowlPlayPlayerHandler left))
				left.isGhostOrDC = true;
			CheckTargets();
		}
	}
}
