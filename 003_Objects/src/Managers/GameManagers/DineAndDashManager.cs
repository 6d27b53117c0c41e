/*
 * Runs a timed game mode in which a countdown shows an overlay and feeds the time left to the
 * mode's UI and to the game manager. Preload clears the emergency flag and hides the overlay, load
 * keeps the UI and starts the events module listening, and start launches the countdown only when
 * startGameModeTimer is set. Stop and unload halt any running countdown, which hides the overlay
 * again. Both kinds of death play one global sound.
 */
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
		/// Holds the starting duration before a run and the seconds left during it, so a run that
		/// finishes leaves it at 0.
		/// </summary>
		public float GameModeTimer;

		public bool startGameModeTimer;

		public bool emergencyActive;

		private Coroutine gameModeTimerCoroutine;

		/// <summary>The mode's UI (its timer), handed over on load.</summary>
		private GameModeUI gameModeUI;

		public void OnGameModePreload()
		{
			OnLoadGameMode();
		}

		public void OnGameModeLoad(GameModeUI _ui)
		{
			gameModeUI = _ui;
			eventsModule = new DineAndDashEvents { Owner = this };
			eventsModule.Listen();
		}

		public void OnGameModeUnload()
		{
			StopGameModeTimerCoroutine();
			eventsModule?.StopListening();
			eventsModule = null;
		}

		/// <summary>The mode starts clean: no emergency, its overlay hidden until the timer runs.</summary>
		public void OnLoadGameMode()
		{
			emergencyActive = false;
			if (dineAndDashOverlay != null)
				dineAndDashOverlay.SetActive(false);
		}

		public void OnGameModeStart()
		{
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
			// Stopping first keeps at most one countdown running; any old run's stop hook hides
			// the overlay before the new run shows it.
			StopGameModeTimerCoroutine();
			gameModeTimerCoroutine = StartCoroutine(C_DecreaseGameModeTimer(_duration));
		}

		private void StopGameModeTimerCoroutine()
		{
			// With no countdown running this returns at once, so the timer-stop hook fires only
			// for a run that was actually live.
			if (gameModeTimerCoroutine == null) return;
			StopCoroutine(gameModeTimerCoroutine);
			gameModeTimerCoroutine = null;
			OnGameModeTimerStop();
		}

		private IEnumerator C_DecreaseGameModeTimer(float _duration)
		{
			GameModeTimer = _duration;
			OnGameModeTimerStart();
			while (GameModeTimer > 0f)
			{
				// Yielding before the first decrement lets the full duration show for a frame,
				// since the start hook has already pushed it.
				yield return null;
				// The clamp lands the last frame on exactly 0, e.g. 0.01 left with a 0.02 frame
				// gives 0 rather than -0.01, and the loop then ends.
				GameModeTimer = Mathf.Max(0f, GameModeTimer - Time.deltaTime);
				OnGameModeTimerUpdate();
			}
			// Clearing the handle first makes a later stop call a no-op, so the stop hook is not
			// run a second time for this run.
			gameModeTimerCoroutine = null;
			OnGameModeTimerStop();
		}

		/// <summary>The time left shows on the mode's timer, and the game hears it.</summary>
		public void OnGameModeTimerUpdate()
		{
			if (gameModeUI != null && gameModeUI.Timer != null)
				gameModeUI.Timer.text = Mathf.CeilToInt(GameModeTimer).ToString();
			if (GameManager.Instance != null)
				GameManager.Instance.OnGameTimerEvent(GameModeTimer);
		}

		public void OnGameModeTimerStart()
		{
			if (dineAndDashOverlay != null)
				dineAndDashOverlay.SetActive(true);
			OnGameModeTimerUpdate();
		}

		public void OnGameModeTimerStop()
		{
			if (dineAndDashOverlay != null)
				dineAndDashOverlay.SetActive(false);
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
			OnPlayerDead(_killed);
		}

		public void OnPlayerSpecialDeath(PlayableEntity _killed, EDeathReason _deathReason)
		{
			OnPlayerDead(_killed);
		}

		/// <summary>A goose's death is heard by every player.</summary>
		private void OnPlayerDead(PlayableEntity _dead)
		{
			if (_dead != null)
				PlayDeathSound();
		}

		public void OnPlayerQuit(PlayableEntity _leaver)
		{
		}

		public void OnGameModeEventReceive(EDineAndDashEvent _ev, object[] _data)
		{
			eventsModule?.OnGameModeEventReceive(_ev, _data);
		}

		private void PlayDeathSound()
		{
			AudioManager.PlayGlobalSound(ESoundSFX.GameMode_DineAndDash_GooseDead);
		}
	}
}
