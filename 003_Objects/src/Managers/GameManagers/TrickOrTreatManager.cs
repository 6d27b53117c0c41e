using Assets.Scripts.Managers.ConnectionManagers;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Objects.PlayerRoles;
using Photon.Pun;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Managers.GameManagers
{
	public partial class TrickOrTreatManager : GameModeManager, IGameMode, IGameModeUpdatable, IGameModeTimed, IGameModeWithRounds
	{
		public static string MUMMY_HAT_ID;
		public static string MUMMY_CLOTHES_ID;

		private TrickOrTreatEvents eventsModule;

		private GameModeSetup_ToT setup;

		public float GameModeTimer;

		public bool startGameModeTimer;

		public int tasksThisRound;

		public bool bloodFrenzy;

		public bool bloodMoon;

		public float bloodFrenzyTimer;

		public float bloodMoonTimer;

		private bool oneMinuteLeft;

		private bool onePeasantLeft;

		/// <summary>
		/// Maps each duo-monster role to the role it shares. Two different keys can map to the same
		/// value, so a lookup by value is not unique.
		/// </summary>
		public static readonly Dictionary<RoleType, RoleType> DuoMonsterRoles = new Dictionary<RoleType, RoleType>
		{
			{
				RoleType.MrWolfCursed,
				RoleType.Wolfe
			},
			{
				RoleType.MrWolfCursedAlpha,
				RoleType.WolfeAlpha
			},
			{
				RoleType.MrSkettlescryEast,
				RoleType.Skettlescry
			},
			{
				RoleType.MrSkettlescryWest,
				RoleType.Skettlescry
			},
			{
				RoleType.BarnabusTonitrusEast,
				RoleType.BarnabusTonitrus
			},
			{
				RoleType.BarnabusTonitrusWest,
				RoleType.BarnabusTonitrus
			}
		};

		public const float MOVEMENT_SHAKE_AMP = 5f;

		public const float MOVEMENT_SHAKE_FREQ = 5f;

		public const float MOVEMENT_DELAY_WALL_HIT = 0.75f;

		/// <summary>
		/// This mode has no sabotage sprites, so callers must handle a null array.
		/// </summary>
		public UnityEngine.Sprite[] SabotageSprites => null;

		public RoleType chosenMonster;

		public List<VillagerInfo> attachedVillagers;

		private Coroutine flashTimerCoroutine;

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

		public void OnGameModeTimerUpdate()
		{
		}

		public void OnRoundStart(bool _isFirstRound)
		{
		}

		private IEnumerator DelayStartCaution()
		{
			// The caution event goes out only after a fixed five-second wait.
			yield return new WaitForSeconds(5f);
			// The game can end, or the events module can go away, during the wait. Without this
			// check the caution event could be sent after the game is over or through a destroyed
			// component.
			if (GameManager.Instance.IsInGame() && eventsModule != null)
			{
				// AllViaServer sends the event through the server, so every client, the sender
				// included, receives it in the same order.
				eventsModule.SendGameModeEvent(ETrickOrTreatEvent.CAUTION, RpcTarget.AllViaServer);
			}
		}

		public void OnReconnectGame(ReconnectionData _data)
		{
		}

		public void OnReconnectLocalPlayer(ReconnectionData _data)
		{
		}

		private IEnumerator C_OnReconnectLocalPlayer(ReconnectionData _data)
		{
			yield break;
		}

		public void OnReconnectOtherPlayers(ReconnectionData _data)
		{
		}

		private IEnumerator C_OnReconnectOtherPlayers(ReconnectionData _data)
		{
			yield break;
		}

		public void OnSpectatorInfoReceived(SpectatorInfo _data, object[] _additionalData)
		{
		}

		public void OnGameModeTimerStart()
		{
		}

		public void OnGameModeTimerStop()
		{
		}

		public void StartBloodFrenzy()
		{
		}

		public void StopBloodFrenzy()
		{
		}

		public void StartBloodMoon(string role)
		{
		}

		public void StopBloodMoon()
		{
		}

		public void SetFrozen(float time, bool isFrozen)
		{
		}

		public void SetLastPeasantMode(bool setTime = true, bool isLastPeasant = false)
		{
		}

		private void SetCautionOn()
		{
		}

		private void SetCautionOff()
		{
		}

		private void FlashTimer()
		{
		}

		private void StopFlashTimerCoroutine()
		{
		}

		private IEnumerator C_FlashTimer()
		{
			yield break;
		}

		public void OnRoundStop()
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

		public void OnGameModeEventReceive(ETrickOrTreatEvent _ev, object[] _data)
		{
		}

		public void TurnIntoThrall(PlayableEntity _pc)
		{
		}

		public void LocalPlayer_TurnIntoThrall()
		{
		}

		public void ReviveThrall(PlayableEntity _pc, bool _instant = false)
		{
		}

		private void ResetAttachedVillagers(bool startRound = false)
		{
		}

		public void HandleAttachedVillagers(Dictionary<string, string[]> info, bool latched, bool isThrall, bool @set)
		{
		}

		public void TurduckenWallHit()
		{
		}

		public int AttachedThrallsCount(string id)
		{
			// Returns zero for every id, including unknown or null ids.
			return 0;
		}

		public bool VillagerContainsThralls(string id)
		{
			// Returns false for every id.
			return false;
		}

		public static bool IsThrall(GGDRole role)
		{
			// Returns false for every role, so no role counts as a thrall here.
			return false;
		}

		private RoleType GetThrallFromMonster()
		{
			// Returns the default role value instead of a thrall matching the chosen monster.
			return default(RoleType);
		}

		private GGDRole GetThrallRoleFromMonster()
		{
			// Returns null, so callers must not dereference the result.
			return null;
		}

		public void OnGameModeUpdate()
		{
		}
	}
	[System.Serializable]
	public class VillagerInfo
	{
		public Vector3 lastPos;

		public string villagerId;

		/// <summary>
		/// Each villager keeps its own follower list. A follower's movePos is the spot it moves
		/// toward.
		/// </summary>
		public List<Follower> attachedThralls;
	}
	[System.Serializable]
	public class Follower
	{
		public Vector3 movePos;

		public string followerId;
	}
}
