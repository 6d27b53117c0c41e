/*
 * Runs a timed, round-based game mode. Preload loads its setup, load takes the UI and starts an
 * event listener, and unload stops both. While the timer runs, each update counts it down, shows
 * the seconds left and starts the timer flashing once it is at or under a minute. The flash
 * coroutine is held in one field, so a new flash replaces the old one, and stopping it leaves the
 * timer visible. Deaths, quits and round ends remove players from the lists of villagers and the
 * followers they carry.
 */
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

		/// <summary>
		/// Created on load and dropped on unload, so it is null outside those calls; the null
		/// checks in DelayStartCaution and OnGameModeEventReceive rely on this.
		/// </summary>
		private TrickOrTreatEvents eventsModule;

		private GameModeSetup_ToT setup;

		/// <summary>
		/// Seconds left; OnGameModeUpdate lowers it by each frame's delta and clamps it at zero.
		/// </summary>
		public float GameModeTimer;

		/// <summary>
		/// Read only at OnGameModeStart, to choose whether the timer starts with the game.
		/// </summary>
		public bool startGameModeTimer;

		/// <summary>
		/// Set to zero at every round start.
		/// </summary>
		public int tasksThisRound;

		public bool bloodFrenzy;

		public bool bloodMoon;

		public float bloodFrenzyTimer;

		public float bloodMoonTimer;

		/// <summary>
		/// Latch that lets the one-minute flash start only once per timer run; OnGameModeTimerStart
		/// clears it.
		/// </summary>
		private bool oneMinuteLeft;

		private bool onePeasantLeft;

		/// <summary>
		/// Each variant role maps to a shared role; the East and West variants share a value, so
		/// the map cannot be turned around one to one.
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

		public UnityEngine.Sprite[] SabotageSprites => null;

		public RoleType chosenMonster;

		/// <summary>
		/// One entry per villager, each with its own followers; a villager id may appear more than
		/// once only if added so, since removal takes every match.
		/// </summary>
		public List<VillagerInfo> attachedVillagers;

		/// <summary>
		/// Null whenever no flash runs.
		/// </summary>
		private Coroutine flashTimerCoroutine;

		/// <summary>The mode's UI (its timer), handed over on load.</summary>
		private GameModeUI gameModeUI;

		/// <summary>Whether the mode's timer counts down (from its start to its stop).</summary>
		private bool timerRunning;

		/// <summary>The seconds left under which the timer flashes.</summary>
		private const float ONE_MINUTE = 60f;

		public void OnGameModePreload()
		{
			setup = LoadSetup<GameModeSetup_ToT>();
			attachedVillagers = new List<VillagerInfo>();
		}

		public void OnGameModeLoad(GameModeUI _ui)
		{
			gameModeUI = _ui;
			eventsModule = new TrickOrTreatEvents { Owner = this };
			eventsModule.Listen();
		}

		public void OnGameModeUnload()
		{
			timerRunning = false;
			StopFlashTimerCoroutine();
			eventsModule?.StopListening();
			eventsModule = null;
		}

		/// <summary>The game starts with no frenzy, moon or last peasant; the timer runs when the mode has one.</summary>
		public void OnGameModeStart()
		{
			bloodFrenzy = bloodMoon = onePeasantLeft = false;
			// Passing true swaps in a new list instead of clearing the old one.
			ResetAttachedVillagers(true);
			if (startGameModeTimer)
				OnGameModeTimerStart();
		}

		public void OnGameModeStop()
		{
			if (timerRunning)
				OnGameModeTimerStop();
			SetCautionOff();
			ResetAttachedVillagers();
		}

		/// <summary>The time left shows on the mode's timer and the game hears it; under a minute left the timer flashes.</summary>
		public void OnGameModeTimerUpdate()
		{
			if (gameModeUI != null && gameModeUI.Timer != null)
				gameModeUI.Timer.text = Mathf.CeilToInt(GameModeTimer).ToString();
			if (GameManager.Instance != null)
				GameManager.Instance.OnGameTimerEvent(GameModeTimer);
			if (!oneMinuteLeft && GameModeTimer <= ONE_MINUTE)
			{
				oneMinuteLeft = true;
				FlashTimer();
			}
		}

		/// <summary>A round counts its own tasks; the caution goes out five seconds in.</summary>
		public void OnRoundStart(bool _isFirstRound)
		{
			tasksThisRound = 0;
			StartCoroutine(DelayStartCaution());
		}

		private IEnumerator DelayStartCaution()
		{
			yield return new WaitForSeconds(5f);
			// Checked after the wait, since the game may have ended or the mode unloaded during
			// those five seconds.
			if (GameManager.Instance.IsInGame() && eventsModule != null)
			{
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
			timerRunning = true;
			// Cleared so a restarted timer can flash again at one minute; the update right after
			// shows the time at once rather than on the next frame.
			oneMinuteLeft = false;
			OnGameModeTimerUpdate();
		}

		public void OnGameModeTimerStop()
		{
			timerRunning = false;
			StopFlashTimerCoroutine();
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

		/// <summary>The caution: the timer flashes until it is off.</summary>
		private void SetCautionOn()
		{
			FlashTimer();
		}

		private void SetCautionOff()
		{
			StopFlashTimerCoroutine();
		}

		private void FlashTimer()
		{
			// Stopping first keeps at most one flash coroutine running.
			StopFlashTimerCoroutine();
			flashTimerCoroutine = StartCoroutine(C_FlashTimer());
		}

		/// <summary>The flashing stops with the timer shown.</summary>
		private void StopFlashTimerCoroutine()
		{
			if (flashTimerCoroutine != null)
			{
				StopCoroutine(flashTimerCoroutine);
				flashTimerCoroutine = null;
			}
			// Re-enabled so a flash stopped midway does not leave the timer hidden.
			if (gameModeUI != null && gameModeUI.Timer != null)
				gameModeUI.Timer.enabled = true;
		}

		/// <summary>The timer shows and hides every half second.</summary>
		private IEnumerator C_FlashTimer()
		{
			// The loop ends by itself if the UI or its timer goes away.
			while (gameModeUI != null && gameModeUI.Timer != null)
			{
				gameModeUI.Timer.enabled = !gameModeUI.Timer.enabled;
				yield return new WaitForSeconds(0.5f);
			}
		}

		public void OnRoundStop()
		{
			SetCautionOff();
			ResetAttachedVillagers();
		}

		public void OnPlayerDeath(bool _isKillerKnown, PlayableEntity _killer, PlayableEntity _killed)
		{
			// An ordinary death takes the same path as a special one, with no reason.
			OnPlayerSpecialDeath(_killed, EDeathReason.None);
		}

		/// <summary>A dead player carries and follows no one any more.</summary>
		public void OnPlayerSpecialDeath(PlayableEntity _killed, EDeathReason _deathReason)
		{
			if (_killed == null || attachedVillagers == null)
				return;
			// The player's own villager entry goes first, then the player is taken out as a
			// follower of every remaining villager.
			attachedVillagers.RemoveAll(villager => villager.villagerId == _killed.PlayerId);
			foreach (VillagerInfo villager in attachedVillagers)
				villager.attachedThralls.RemoveAll(follower => follower.followerId == _killed.PlayerId);
			reprieveList.Remove(_killed);
		}

		public void OnPlayerQuit(PlayableEntity _leaver)
		{
			OnPlayerSpecialDeath(_leaver, EDeathReason.None);
		}

		public void OnGameModeEventReceive(ETrickOrTreatEvent _ev, object[] _data)
		{
			eventsModule?.OnGameModeEventReceive(_ev, _data);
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

		/// <summary>No villager carries a follower any more (nor is spared); a round's start begins with an empty list.</summary>
		private void ResetAttachedVillagers(bool startRound = false)
		{
			// Clear keeps the same list object, so any other holder of it sees it emptied; a new
			// list leaves old holders with the old entries.
			if (startRound || attachedVillagers == null)
				attachedVillagers = new List<VillagerInfo>();
			else
				attachedVillagers.Clear();
			reprieveList.Clear();
		}

		public void HandleAttachedVillagers(Dictionary<string, string[]> info, bool latched, bool isThrall, bool @set)
		{
		}

		public void TurduckenWallHit()
		{
		}

		/// <summary>How many followers the villager carries (0 for an unknown id).</summary>
		public int AttachedThrallsCount(string id)
		{
			// Find gives the first villager with that id; a null list or an unknown id gives 0.
			VillagerInfo villager = attachedVillagers?.Find(v => v.villagerId == id);
			return villager != null && villager.attachedThralls != null ? villager.attachedThralls.Count : 0;
		}

		public bool VillagerContainsThralls(string id)
		{
			return AttachedThrallsCount(id) > 0;
		}

		public static bool IsThrall(GGDRole role)
		{
			return false;
		}

		private RoleType GetThrallFromMonster()
		{
			return default(RoleType);
		}

		private GGDRole GetThrallRoleFromMonster()
		{
			return null;
		}

		/// <summary>The mode's timer counts down while it runs, and stops at zero.</summary>
		public void OnGameModeUpdate()
		{
			if (!timerRunning)
				return;
			// With 0.3 seconds left and a 0.5-second frame, the timer becomes 0 instead of -0.2.
			GameModeTimer = Mathf.Max(0f, GameModeTimer - Time.deltaTime);
			OnGameModeTimerUpdate();
			// The stop follows the update, so the timer shows 0 before it stops.
			if (GameModeTimer <= 0f)
				OnGameModeTimerStop();
		}
	}
	/// <summary>
	/// Serializable so Unity can store and show these fields.
	/// </summary>
	[System.Serializable]
	public class VillagerInfo
	{
		public Vector3 lastPos;

		public string villagerId;

		public List<Follower> attachedThralls;
	}
	[System.Serializable]
	public class Follower
	{
		public Vector3 movePos;

		public string followerId;
	}
}
