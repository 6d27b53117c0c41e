/*
 * Runs a cursing killer role for the local player, plus a toggled zoom button. A target arrives
 * through SET_MISC replication, and SetCursedPlayer stores it and recolours the kill button and
 * ability bar. Each Update passes through CheckCurse, which starts a countdown once CanCursePlayer
 * accepts the target and then drains it. When the countdown reaches zero, KillCursedPlayer tries
 * the kill and the curse is cleared. Meetings and round starts clear both the timer and the
 * target, while death clears only the timer.
 */
using Handlers.CommonHandlers;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.PlayerManagers;
using MemoryPack;
using Utilities;
using Photon.Pun;
using UnityEngine;

namespace Objects.PlayerRoles.Classic
{
	[UnityEngine.Scripting.Preserve]
	[RegisterRole(RoleType.WitchDoctor)]
	public partial class WitchDoctor : Duck
	{
		// constants
		private const int ZOOM_COOLDOWN_POST_MEETING = 10;
		/// <summary>
		/// Added on top of the kill button's remaining cooldown in OnKillClickNew; with 5 s left,
		/// zoom gets 25 s.
		/// </summary>
		private const int ZOOM_COOLDOWN_POST_KILL = 20;
		/// <summary>
		/// Starting value of curseTimer. CheckCurse subtracts 0.1 per call, 0.2 in a cursed room
		/// and 0.4 when zoomed in there too, so 7 lasts 70, 35 or about 18 calls.
		/// </summary>
		private const int CURSE_DURATION = 7;
		private const float CURSE_REDUCTION_MULTIPLIER = 2f;

		// variables
		private Color32 cursedFillColour;
		/// <summary>
		/// Null means no curse; IsCursedPlayer compares by PlayerId, not by reference.
		/// </summary>
		private PlayableEntity cursedPlayer;
		private float curseTimer = 0f;
		private bool curseTimerStarted = false;

		// buttons
		private UICooldownButton zoomButton;
		/// <summary>
		/// Flipped by OnZoom; OnDeath calls OnZoom again so a dead player is not left zoomed in.
		/// </summary>
		private bool zoomedIn = false;

		// meta
		public override string Name { get; }
		public override string SpotlightText { get; }

		public override bool HasSpotlightOverride => false;
		protected override bool CanVent => false;
		protected override bool CanUseSecretPassageways => false;
		public override int Difficulty => default;

		public override void Start()
		{
			base.Start();

			if (!IsLocalPlayer)
				return;

			MeetingManager.onMeetingCalled += MeetingCalled;

			// add in zoom button
			zoomButton = LoadButton(
				"zoom",
				OnZoom,
				InputManager.EInputAction_GameControls.GhostPower1,
				_sprite: Resources.Load<Sprite>("Sprites/Data/Icons/zoom"),
				_cooldown: 15f
			);

			// start zoom cooldown
			zoomButton.StartCooldown(ZOOM_COOLDOWN_POST_MEETING);
		}

		public override void OnDestroy()
		{
			if (IsLocalPlayer)
			{
				MeetingManager.onMeetingCalled -= MeetingCalled;
				if (killButton != null)
				{
					killButton.OnClickPre -= OnKillClickNew;
					killButton.OnPreStartCooldown -= LockedInKillCast;
				}

				if (zoomButton != null)
					Destroy(zoomButton.gameObject);
			}

			base.OnDestroy();
		}

		public override void OnReplication(params string[] replicationData)
		{
			switch (replicationData[0])
			{
				case ReplicationType.SET_MISC:
					Utility.DecodeBase64<Setters>(replicationData[1], out var setters);

					// A target is looked up only when the id is non-null and differs from the id
					// deserialized from a zero int; otherwise the current target is kept.
					if (setters.CursedPlayerId != MemoryPackSerializer.Deserialize<NetworkRefId>(System.BitConverter.GetBytes(default(int))) &&
					    setters.CursedPlayerId != null)
						SetCursedPlayer(GameHandler.Instance.SceneManager.GetManager<PlayerRegistryManager>().GetRegisteredPlayer(setters.CursedPlayerId));

					break;
			}
		}

		public override void Update()
		{
			if (!IsLocalPlayer)
				return;

			// count cursed timer
			CheckCurse();
		}

		public override void OnStartRound()
		{
			base.OnStartRound();

			if (!IsLocalPlayer)
				return;

			ResetCurse(true); // reset curse
			zoomButton.StartCooldown(); // sometimes cooldown doesn't start, so we do this
		}

		private void MeetingCalled()
		{
			ResetCurse(true);
		}

		public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
		{
			if (deathReason != EDeathReason.Kicked)
				AudioHandler.PlaySfx("tv_static", 1f, 1.5f, _tag: "tv_static_loop");

			base.OnDeath(deathReason);

			if (!IsLocalPlayer)
				return;

			// locally killed and attempted to kill cursed player
			if (deathReason is EDeathReason.Killed &&
				IsCursedPlayer(LocalPlayer) &&
				!IsKillLocked() &&
				killButton != null)
				KillCursedPlayer(); // kill the cursed player

			// Only the timer is reset here; the target itself survives death.
			ResetCurse(); // reset curse

			if (zoomedIn)
				OnZoom(); // back to normal view

			// destroy buttons so they don't appear in ghost mode
			if (zoomButton != null)
				Destroy(zoomButton.gameObject);
		}

		private void OnKillClickNew()
		{
			if (!IsLocalPlayer)
				return;

			// The zoom cooldown is extended so zoom stays locked until after the kill cooldown
			// ends.
			zoomButton.SetCooldown(killButton.CooldownTimer + ZOOM_COOLDOWN_POST_KILL); // longer zoom cooldown
		}

		public void OnZoom()
		{
			if (!IsLocalPlayer)
				return;

			zoomedIn = !zoomedIn;

			if (zoomedIn)
			{
				// zoom in
				LocalPlayer.SetRoleFOV(1.5f); // zoom in a bit

				if (IsCursedPlayer(LocalPlayer))
					ShowZoomedInMessage(GameHandler.Instance.LanguageManager.GetTranslation("classic_wd_zoomed_sickbay")); // places in sickbay
				else
					ShowZoomedInMessage(); // show curser
			}
			else
			{
				// zoom out
				LocalPlayer.ClearRoleFOV();
				ClearZoomedInMessage();
			}
		}

		public void SetCursedPlayer(PlayableEntity player)
		{
			if (!IsLocalPlayer)
				return; // only do this for the local player

			// The parameterless call matters: ResetCurse(true) calls back into this method with
			// null, and that path resets without clearing, so the two calls do not loop.
			ResetCurse();

			if (player is null)
			{
				cursedPlayer = null;
				return;
			}

			// update who's cursed
			cursedPlayer = player;

			if (IsCursedPlayer(LocalPlayer))
				StartCurse();

			// update fill colour
			cursedFillColour = cursedPlayer.Colour;
			if (GameSettings.IsProtanopia)
				cursedFillColour = cursedFillColour.ToDeuteranopia();
			else if (GameSettings.IsDeuteranopia)
				cursedFillColour = cursedFillColour.ToDeuteranopia();
			else if (GameSettings.IsTritanopia)
				cursedFillColour = cursedFillColour.ToTritanopia();

			var cursedFill = cursedFillColour;
			// Alpha 125 of 255 gives a half-transparent tint on the kill button and ability bar.
			cursedFill.a = 125;

			killButton?.SetFill(cursedFill);
			AbilityFillBar.color = cursedFill;

			if (IsCursedPlayer(LocalPlayer))
			{
				// changed curse to the WD
				PopupHandler.Instance.ShowGeneric(GameHandler.Instance.LanguageManager.GetTranslation("classic_wd_curse"), duration: 5f);
				AbilityReady.Play();
			}
		}

		private void SetCurseBarActive(bool active)
		{
			if (!IsLocalPlayer)
				return;

			if (active)
				killButton?.SetFill(cursedFillColour);
			else
				killButton?.SetFill(new Color32(125, 125, 125, 125));
		}

		public bool IsCursedPlayer(PlayableEntity player)
		{
			if (cursedPlayer is null)
				return false;

			return cursedPlayer.PlayerId == player.PlayerId;
		}

		private void CheckCurse()
		{
			if (!IsAlive)
				return;

			if (CanCursePlayer())
			{
				if (!curseTimerStarted)
					StartCurse();

				if (IsCursedPlayer(LocalPlayer))
					SetCurseBarActive(true);
			}

			if (!curseTimerStarted)
				return;

			// The zero check comes before the subtraction, so the kill fires on the call after the
			// timer first drops to zero or below.
			if (curseTimer <= 0)
			{
				// curse timer is done
				KillCursedPlayer();
				ResetCurse(true);
				return;
			}

			// how much we should reduce it by
			var reductionAmount = 0.1f;

			var currentRoom = LocalPlayer.CurrentRoomHandler;

			if (currentRoom != null && currentRoom.IsCursed())
				reductionAmount = 2f * reductionAmount; // in cursed area

			// we're watching the cursed player
			if (IsPlayerInCurseVision())
				reductionAmount = 2f * reductionAmount;

			curseTimer -= reductionAmount;
		}

		private void KillCursedPlayer()
		{
			// When not sabotaged and the timer is running, the kill needs the zoomed-in curse
			// vision. Otherwise the lost-curse popup shows, and CheckCurse still clears the curse
			// afterwards.
			if (KillButtonLocked)
				return;

			if (!IsAlive)
				return; // can't do anything once dead

			if (!IsSabotaged && curseTimerStarted)
			{
				if (!IsPlayerInCurseVision())
				{
					// curse ends because timer runs out
					PopupHandler.Instance.ShowGeneric(GameHandler.Instance.LanguageManager.GetTranslation("classic_wd_lost_curse"), duration: 5f);
					return;
				}
			}

			if (!CanCursePlayer())
				return; // can't do anything if we can't kill them

			// attempted successful kill
			LocalPlayer.AttemptKill(cursedPlayer);
			LogHandler.Log(ELogType.Classical, $"<color=white>WD ></color> Yas my skills still there", this);
		}

		private bool CanCursePlayer()
		{
			// Every condition here must pass for a target to be killable; CheckCurse uses this
			// both to start the timer and to light the curse bar.
			if (IsSabotaged)
				return false;

			if (cursedPlayer is null)
				return false;

			if (!cursedPlayer.IsAlive)
				return false;

			if (cursedPlayer.IsInVent)
				return false;

			if (cursedPlayer.IsCosmeticOnly)
				return false;

			// Only players whose role reports innocent can be cursed to death.
			if (!cursedPlayer.Role.IsInnocent())
				return false;

			if (cursedPlayer.IsSheltered)
				return false;

			if (cursedPlayer.HasMeetingArmour)
				return false;

			if (cursedPlayer.HasTask(EPlayerTaskType.FakeOutSickbayVisit))
				return false;

			return true;
		}

		private bool IsPlayerInCurseVision()
		{
			if (!IsCursedPlayer(LocalPlayer))
				return false;

			// Curse vision needs both the local player to be the cursed one and zoom to be active,
			// which doubles the timer drain.
			return ZoomingInLocally();
		}

		private void StartCurse()
		{
			// start timer
			curseTimer = CURSE_DURATION;
			curseTimerStarted = true;
		}

		private void ResetCurse(bool clearPlayer = false)
		{
			// reset timer
			curseTimer = 0;
			curseTimerStarted = false;

			// Sets the grey 125,125,125 fill; the player colour comes back only when CheckCurse
			// sees a valid curse again.
			SetCurseBarActive(false);
			if (clearPlayer)
				SetCursedPlayer(null);
		}
	}
}
