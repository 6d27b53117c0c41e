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

		public void OnRoundStart(bool _isFirstRound)
		{
		}

		public void OnRoundStop()
		{
		}

		public void OnMeetingStart()
		{
		}

		public void OnMeetingStop()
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

		public event VisualCorruptionChange OnVisualCorruptionChange
		{
			add
			{
			}
			remove
			{
			}
		}

		public void OnGameModeEventReceive(ECorruptionEvent _ev, object[] _data)
		{
		}

		public void GatherMiniMapReferences()
		{
		}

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

		public void RunVisualCorruptionChange(bool newCorruptionState, bool playSound)
		{
		}
	}
}
