using System;
using UnityEngine;
using Assets.Scripts.Managers;
using Assets.Scripts.Managers.ConnectionManagers;
using Assets.Scripts.Objects;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.PrefabAttachedHandlers;
using GameAnalyticsSDK;
using UnityEngine.Events;
using Random = UnityEngine.Random;

namespace Managers.GameManagers
{
	public partial class CorruptionManager : GameModeManager, IGameMode, IGameModeWithRounds, IGameModeWithMeetings
	{
		/// <summary>
		/// Receives the new corruption state and whether a sound should accompany the visual
		/// change.
		/// </summary>
		public delegate void VisualCorruptionChange(bool newCorruptionState, bool playSound);

		private CorruptionEvents eventsModule;

		private UIButton UIMiniMap;

		private UIMapHandler UIMiniMapHandler;

		private Animator corruptionMiniMapEyeAnim;

		private VisualCorruptionChange onVisualCorruptionChange;

		public void OnGameModePreload()
		{
			GatherMiniMapReferences();
		}

		public void OnGameModeLoad(GameModeUI _ui)
		{
			eventsModule = new CorruptionEvents { Owner = this };
			eventsModule.Listen();
		}

		public void OnGameModeUnload()
		{
			eventsModule?.StopListening();
			eventsModule = null;
			onVisualCorruptionChange = null;
		}

		/// <summary>The game starts with the map clean.</summary>
		public void OnGameModeStart()
		{
			RunVisualCorruptionChange(false, false);
		}

		public void OnGameModeStop()
		{
			RunVisualCorruptionChange(false, false);
		}

		/// <summary>A round shows the local player's corruption on the minimap.</summary>
		public void OnRoundStart(bool _isFirstRound)
		{
			UpdateCorruptionMinimap(IsLocalCorrupted());
		}

		public void OnRoundStop()
		{
			UpdateCorruptionMinimap(false);
		}

		/// <summary>A meeting shows the map clean; its end shows the local player's corruption again.</summary>
		public void OnMeetingStart()
		{
			RunVisualCorruptionChange(false, false);
		}

		public void OnMeetingStop()
		{
			RunVisualCorruptionChange(IsLocalCorrupted(), false);
		}

		public void OnReconnectGame(ReconnectionData _data)
		{
		}

		/// <summary>Back in the game, the local player sees its corruption again, without its sound.</summary>
		public void OnReconnectLocalPlayer(ReconnectionData _data)
		{
			GatherMiniMapReferences();
			RunVisualCorruptionChange(IsLocalCorrupted(), false);
		}

		public void OnReconnectOtherPlayers(ReconnectionData _data)
		{
		}

		public void OnSpectatorInfoReceived(SpectatorInfo _data, object[] _additionalData)
		{
		}

		public void OnPlayerDeath(bool _isKillerKnown, PlayableEntity _killer, PlayableEntity _killed)
		{
			OnPlayerSpecialDeath(_killed, EDeathReason.None);
		}

		/// <summary>A dead local player is no longer corrupted: its map shows clean.</summary>
		public void OnPlayerSpecialDeath(PlayableEntity _killed, EDeathReason _deathReason)
		{
			if (_killed != null && _killed == PlayableEntity.Instance)
				RunVisualCorruptionChange(false, false);
		}

		public void OnPlayerQuit(PlayableEntity _leaver)
		{
		}

		public event VisualCorruptionChange OnVisualCorruptionChange
		{
			add
			{
				onVisualCorruptionChange += value;
			}
			remove
			{
				onVisualCorruptionChange -= value;
			}
		}

		public void OnGameModeEventReceive(ECorruptionEvent _ev, object[] _data)
		{
			eventsModule?.OnGameModeEventReceive(_ev, _data);
		}

		/// <summary>The minimap of the scene: its button, its handler and the corruption eye's animator.</summary>
		public void GatherMiniMapReferences()
		{
			UIMiniMapHandler = FindObjectOfType<UIMapHandler>(true);
			UIMiniMap = UIMiniMapHandler != null ? UIMiniMapHandler.GetComponentInChildren<UIButton>(true) : null;
			corruptionMiniMapEyeAnim = UIMiniMapHandler != null ? UIMiniMapHandler.GetComponentInChildren<Animator>(true) : null;
		}

		private static bool IsLocalCorrupted() =>
			PlayableEntity.Instance != null && PlayableEntity.Instance.roleController.corruptionHandler.IsCorrupted;

		/// <summary>
		/// Drives the minimap eye from the corruption state through the "IsCorrupted" animator
		/// bool; state checks use base layer 0 only.
		/// </summary>
		public void UpdateCorruptionMinimap(bool IsCorrupted)
		{
			// Without an animator there is no eye to drive, so the call does nothing until the
			// minimap references are in place.
			if (corruptionMiniMapEyeAnim == null)
			{
				return;
			}
			if (IsCorrupted)
			{
				// While the eye is still playing the OpenToClosed transition, a corrupted request
				// is ignored and the transition is left to finish.
				if (corruptionMiniMapEyeAnim.GetCurrentAnimatorStateInfo(0).IsName("OpenToClosed"))
				{
					return;
				}
				// The bool is written only when it differs, so repeated calls with the same state
				// leave the animator parameter untouched.
				if (!corruptionMiniMapEyeAnim.GetBool("IsCorrupted"))
				{
					corruptionMiniMapEyeAnim.SetBool("IsCorrupted", true);
				}
				return;
			}
			// Mirror of the corrupted branch: a clear request is ignored while ClosedToOpen is
			// still playing.
			if (corruptionMiniMapEyeAnim.GetCurrentAnimatorStateInfo(0).IsName("ClosedToOpen"))
			{
				return;
			}
			if (corruptionMiniMapEyeAnim.GetBool("IsCorrupted"))
			{
				corruptionMiniMapEyeAnim.SetBool("IsCorrupted", false);
			}
		}

		/// <summary>The map shows the corruption state: its listeners hear of it and the minimap's eye follows.</summary>
		public void RunVisualCorruptionChange(bool newCorruptionState, bool playSound)
		{
			onVisualCorruptionChange?.Invoke(newCorruptionState, playSound);
			UpdateCorruptionMinimap(newCorruptionState);
		}
	}
}
