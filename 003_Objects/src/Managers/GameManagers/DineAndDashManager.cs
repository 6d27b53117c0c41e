using System.Collections;
using Assets.Scripts.Managers.ConnectionManagers;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Objects;
using UnityEngine.Serialization;

namespace Managers.GameManagers
{
	public class DineAndDashManager : GameModeManager, IGameMode, IGameModeTimed
	{
		private DineAndDashEvents eventsModule;

		public GameObject dineAndDashOverlay;

		/// <summary>
		/// Length of the countdown, passed as the duration when the timer coroutine is started.
		/// </summary>
		public float GameModeTimer;

		public bool startGameModeTimer;

		public bool emergencyActive;

		/// <summary>
		/// Handle to the running countdown coroutine, kept so it can be stopped later.
		/// </summary>
		private Coroutine gameModeTimerCoroutine;

		public void OnGameModePreload()
		{
		}

		public void OnGameModeLoad(GameModeUI _ui)
		{
		}

		public void OnGameModeUnload()
		{
		}

		public void OnLoadGameMode()
		{
		}

		public void OnGameModeStart()
		{
			// The countdown runs only when startGameModeTimer is set; otherwise the mode starts
			// with no timer and GameModeTimer goes unused.
			if (startGameModeTimer)
			{
				StartGameModeTimerCoroutine(GameModeTimer);
			}
		}

		public void OnGameModeStop()
		{
			StopGameModeTimerCoroutine();
		}

		private void StartGameModeTimerCoroutine(float _duration)
		{
			StopGameModeTimerCoroutine();
			gameModeTimerCoroutine = StartCoroutine(C_DecreaseGameModeTimer(_duration));
		}

		private void StopGameModeTimerCoroutine()
		{
			if (gameModeTimerCoroutine == null) return;
			StopCoroutine(gameModeTimerCoroutine);
			gameModeTimerCoroutine = null;
			OnGameModeTimerStop();
		}

		/// <summary>
		/// Coroutine that counts the timer down from the given duration.
		/// </summary>
		private IEnumerator C_DecreaseGameModeTimer(float _duration)
		{
			GameModeTimer = _duration;
			OnGameModeTimerStart();
			while (GameModeTimer > 0f)
			{
				yield return null;
				GameModeTimer = Mathf.Max(0f, GameModeTimer - Time.deltaTime);
				OnGameModeTimerUpdate();
			}
			gameModeTimerCoroutine = null;
			OnGameModeTimerStop();
		}

		public void OnGameModeTimerUpdate()
		{
		}

		public void OnGameModeTimerStart()
		{
		}

		public void OnGameModeTimerStop()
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

		private void OnPlayerDead(PlayableEntity _dead)
		{
		}

		public void OnPlayerQuit(PlayableEntity _leaver)
		{
		}

		public void OnGameModeEventReceive(EDineAndDashEvent _ev, object[] _data)
		{
		}

		private void PlayDeathSound()
		{
		}
	}
}
