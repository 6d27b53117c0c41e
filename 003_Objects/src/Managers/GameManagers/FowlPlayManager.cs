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
		/// Per-player state keyed by a string player id; UpdateIdentity, UpdateTarget and AddNote
		/// take that same id.
		/// </summary>
		public Dictionary<string, FowlPlayPlayerHandler> fowlPlayers;

		public FowlPlayNotesHandler notesHandler;

		public void OnGameModePreload()
		{
		}

		public void OnGameModeLoad(GameModeUI _ui)
		{
		}

		public void OnGameModeUnload()
		{
		}

		public void OnGameModeStart()
		{
		}

		public void OnGameModeStop()
		{
		}

		public void OnGameModeUpdate()
		{
		}

		private void CheckTargets()
		{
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
		}

		public void OnPlayerSpecialDeath(PlayableEntity _killed, EDeathReason _deathReason)
		{
		}

		public void OnPlayerQuit(PlayableEntity _leaver)
		{
		}

		public void OnGameModeEventReceive(EFowlPlayEvent _ev, object[] _data)
		{
		}

		public void UpdateIdentity(string playerId, FowlIdentity identity)
		{
		}

		/// <summary>
		/// Sets the target player id and note count held for the given player.
		/// </summary>
		public void UpdateTarget(string playerId, string target, int notes)
		{
		}

		public void AddNote(string playerId)
		{
		}

		/// <summary>
		/// Receives the Photon Realtime player that left the room.
		/// </summary>
		private void OnPlayerLeft(Photon.Realtime.Player player)
		{
		}
	}
}
