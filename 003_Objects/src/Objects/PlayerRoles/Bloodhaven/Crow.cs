using Cinemachine;
using Handlers.GameHandlers.PlayerHandlers;
using System.Collections.Generic;
using System.Linq;
using Managers;
using Managers.PlayerManagers;
using Objects.PlayerRoles.Classic;
using Photon.Pun;
using UnityEngine;
using UnityEngine.Events;

namespace Objects.PlayerRoles.Bloodhaven
{
	[UnityEngine.Scripting.Preserve]
	[RegisterRole(RoleType.BHCCrow)]
	public partial class Crow : ClassicRole, ICorruptionRole, IKillerRole
	{
		private const string CST_capacityButton = "corrupt";
		private const string CST_secondaryCapacityButton = "detectAllCorruptedPlayers";
		private const string CST_transformedCapacityButton = "aoekill";
		private const string CST_secondaryTransformedcapacityButton = "detectAllPlayers";
		private const int STINGER_ID = 36;

		//variable
		public CrowState crowState;
		
		//button
		private UICooldownButton capacityButton;
		private UICooldownButton secondaryCapacityButton;
		private UICooldownButton transformedCapacityButton;
		private UICooldownButton secondaryTransformedCapacityButton;

		//Meta
		public override string Name { get; }
		public override string SpotlightText { get; }
		public override Color Color { get; }
		
		protected override bool CanVent => false;
		protected override bool CanUseSecretPassageways => false;
		protected override int VentCooldown => default;
		public override bool CanSeeInDark => false;
		public override bool TasksAreFake => false;
		public override bool CanHaveSpecialTasks => false;
		public override ESoundSFX IntroSound => default;
		public override string TeamName { get; }
		public override string EjectionText { get; }
		public override int Difficulty => default;
		
		public override void Start()
		{
			base.Start();
		}

		public override void OnStartRound()
		{
			base.OnStartRound();
			
			if (!IsLocalPlayer)
				return;

			//subscribe to all meeting call events to update button state
			MeetingManager.onMeetingCalled += HideButtons;
			// Buttons are hidden while a meeting is open and rebuilt when it ends, for both living
			// and dead players.
			MeetingManager.onMeetingEnd += InitButtons;
			MeetingManager.onMeetingCalledDead += HideButtons;
			MeetingManager.onMeetingEndDead += InitButtons;

			//subscribe to kill event
			if(killButton != null)
				killButton.OnClickPre += OnKillPreClicked;

			//Initialize Button text, set if button is keybindable, sets button function and if button is active
			crowState = CrowState.Normal;
			// State is forced to Normal before the buttons are built, so each round starts with
			// the normal ability set.
			InitButtons();
		}

		public override void OnEndRound()
		{
			//unsubscribe from all meeting call events
			MeetingManager.onMeetingCalled -= HideButtons;
			MeetingManager.onMeetingEnd -= InitButtons;
			MeetingManager.onMeetingCalledDead -= HideButtons;
			MeetingManager.onMeetingEndDead -= InitButtons;
			
			if (killButton != null)
				killButton.OnClickPre -= OnKillPreClicked;

			HideButtons();

			base.OnEndRound();
		}

		public override void OnEndGame()
		{
			base.OnEndGame();
			// Also runs the round cleanup so meeting handlers and buttons do not outlive the game.
			OnEndRound();
		}

		public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
		{
			base.OnDeath(deathReason);
			// Death runs the same cleanup, so a dead crow keeps no ability buttons or meeting
			// handlers.
			OnEndRound();
		}
		
		public override bool DidWin(RoleType winnerRole) => false;

		/// <summary>
		/// basic change states
		/// normal to trance effects when
		/// when corrupt is pressed
		/// trance to transformed effects when
		/// second corrupt press happens
		/// transform to normal occurs when
		/// round reset
		/// </summary>
		/// <param name="newState"></param>
		public void ChangeState(CrowState newState)
		{
			// State is stored before InitButtons, which picks which buttons to show from it.
			crowState = newState;

			switch (newState)
			{
			case CrowState.Normal:
				// Only the Normal branch leaves form modifiers as they were; it only rebuilds
				// buttons.
				transformedCapacityButton.StartCooldown(15f);
				InitButtons();
				break;
			case CrowState.Trance:

				LocalPlayer.SpeedMultiplier = 1.3f;
				LocalPlayer.ColourMultiplier = Color.black;
				LocalPlayer.VentUsageEnabled = false;
				LocalPlayer.RemoveHat();
				PrefabBuilder.Instance.Build("bloodhaven_crow_portal_transformation_b.prefab", _runAndForget: true);

				// HideButtons is followed by InitButtons, which destroys and rebuilds all four
				// buttons for the new state.
				HideButtons();
				InitButtons();
				
				// The rebuilt transformed button gets a 15 second cooldown, so the second corrupt
				// press cannot follow the trance at once.
				transformedCapacityButton.StartCooldown(15f);

				break;
			case CrowState.Transformed:

				LocalPlayer.SpeedMultiplier = 1.4f;
				LocalPlayer.SetRoleFOV(1.5f);
				LocalPlayer.SetKillButtonFOVVisibility(false);
				LocalPlayer.SetCharacterVision(0.5F);
				PrefabBuilder.Instance.Build("bloodhaven_crow_form_ramp.prefab", _runAndForget: true);
				PrefabBuilder.Instance.Build("bloodhaven_crow_transformation_normal.prefab", _runAndForget: true);

				HideButtons();
				InitButtons();

				break;
			}
		}

		/// <summary>
		/// Corrupt an artifact in the room
		/// </summary>
		public void OnUseCapacity()
		{
			if (!IsLocalPlayer || !localPlayer.IsAlive)
				return;

			if (LocalPlayer.IsSabotaged)
				return;

			if (crowState == CrowState.Normal)
			{
				if (localPlayer.CurrentRoomHandler is null)
					return;

				// get all the artifacts in the room
				var artifacts = localPlayer.CurrentRoomHandler.GetAllArtifacts();
				// get an artifact to corrupt
				var corruptableArtifact = artifacts.GetCrowArtifact();
				// No corruptable artifact in the room: nearby artifacts are sorted by squared
				// distance so the closest valid one is chosen.
				if (corruptableArtifact is null)
				{
					// fallback to nearby room
					var nearbyArtifacts = localPlayer.CurrentRoomHandler.Room.CalculateNearbyArtifacts(true);
					var pos = localPlayer.Position;
					nearbyArtifacts.Sort((a, b) => (a.transform.position - pos).sqrMagnitude.CompareTo((b.transform.position - pos).sqrMagnitude));
					corruptableArtifact = nearbyArtifacts.GetCrowArtifact();
				}

				if (corruptableArtifact is null)
					return;

				// Action text updates are suppressed while the lock ticket is held, for the rest
				// of this block, so the corrupt label is not overwritten during activation.
				using var lockTicket = VariableLock<bool>.Claim(ref LocalPlayer.SuppressUpdateLocalActionText, true);
				localPlayer.UpdateActionText(localPlayer.LanguageManager.GetTranslation(CST_capacityButton));
				corruptableArtifact.LocalActivate(localPlayer); // corrupt the artifact

				gooseArtifact = null;

				// A successful corrupt always moves Normal to Trance; a press in Trance moves to
				// Transformed.
				ChangeState(CrowState.Trance);
			}
			else if (crowState == CrowState.Trance)
			{
				
				ChangeState(CrowState.Transformed);

			}
		}

		/// <summary>
		/// Count the corrupted artifacts in the room
		/// </summary>
		public void OnUseSecondaryCapacity()
		{
			//if we are not the local player or dead we can't use this ability
			if (!IsLocalPlayer || !localPlayer.IsAlive)
				return;

			if (crowState == CrowState.Normal)
			{
				if (localPlayer.CurrentRoomHandler is null)
					return;

				// get all the artifacts in the room
				var artifacts = localPlayer.CurrentRoomHandler.GetAllArtifacts();
				// Shows the label followed by the count of corrupted artifacts in the current
				// room.
				using (VariableLock<bool>.Claim(ref LocalPlayer.SuppressUpdateLocalActionText, true))
					localPlayer.UpdateActionText(localPlayer.LanguageManager.GetTranslation(CST_secondaryCapacityButton) + artifacts.Where(x => x.IsCorrupted == true).Count());
			}
		}

		/// <summary>
		/// Transformed form ability of the crow
		/// </summary>
		public void OnUseTransformedCapacity()
		{
			if (!IsLocalPlayer || !localPlayer.IsAlive)
				return;

			if (LocalPlayer.IsSabotaged)
				return;

			if (localPlayer.CurrentRoomHandler == null)
				return;

			using (VariableLock<bool>.Claim(ref LocalPlayer.SuppressUpdateLocalActionText, true))
				localPlayer.UpdateActionText(localPlayer.LanguageManager.GetTranslation(CST_transformedCapacityButton));

			if (NetworkRoot.Instance == null)
				return;

			var roomHandler = localPlayer.CurrentRoomHandler;
			if (roomHandler == null)
				return;

			// take ownership of the room
			Assets.CoreScripts.NetworkManager.Instance.RequestObjectOwner(roomHandler.gameObject);
			(roomHandler as IAbilityLock).LockAbility();

			var localPlayerId = LocalPlayer.PlayerId;

			// no uncorrupted artifacts left in the room
			var allArtifacts = roomHandler.GetAllArtifacts();
			var anyCorruptedArtifact = allArtifacts.GetAnyCorruptedCrowArtifact();
			var uncorruptedArtifacts = allArtifacts.GetUncorruptedCrowArtifacts();
			// With no uncorrupted crow artifacts, or below with no other living untranced player,
			// it corrupts any artifact and returns without sending the corrupt event.
			if (uncorruptedArtifacts.Count == 0)
			{
				StartCoroutine(CorruptAnyCrowArtifact());
				return;
			}

			// Picks the last matching player in room order, not the nearest.
			var lastPlayer = roomHandler.PlayersInsideRoom.Where(x => x != null && x.IsAlive && !x.IsCrowTranced() && x.PlayerId != localPlayerId).LastOrDefault();

			// no one in the room
			if (lastPlayer is null || !lastPlayer.IsAlive)
			{
				StartCoroutine(CorruptAnyCrowArtifact());
				return;
			}

			// we don't have corrupted artifacts in the room
			// grab a random artifact to corrupt and do nothing else
			if (anyCorruptedArtifact == null)
			{
				var random = new System.Random();
				// Random index covers all artifacts in the room, not only crow artifacts.
				var artifact = allArtifacts[random.Next(0, allArtifacts.Count)];
				artifact.LocalActivate(localPlayer);
			}
			else
			{
				// check to see if the player wears one of the masks
				var useClosestPlayer = lastPlayer.Equipment.GetEquipped("eqpMaskAlpha") != null || lastPlayer.Equipment.GetEquipped("eqpMaskBravo") != null || lastPlayer.Equipment.GetEquipped("eqpMaskCharlie") != null || lastPlayer.Equipment.GetEquipped("eqpMaskDelta") != null || lastPlayer.Equipment.GetEquipped("eqpMaskEcho") != null || lastPlayer.Equipment.GetEquipped("eqpScaryMaskBravo") != null;

				// move all artifacts from the local room to the last player's room if they wear a mask
				if (useClosestPlayer)
				{
					var playerRoom = lastPlayer.CurrentRoomHandler;
					roomHandler.NetworkCrowCorruptedArtifact.Artifact.DisplayOnlyMode = true;
					(roomHandler as IAbilityLock).ReadyAbility += () =>
					{
						var artifacts = roomHandler.GetAllArtifacts().GetCrowArtifacts();
						artifacts.ForEach(artifact => playerRoom.AddArtifactToRoom(artifact));
					};
					roomHandler.RemoveArtifactReferenceFromRoom(roomHandler.NetworkCrowCorruptedArtifact.Artifact, false);

					roomHandler.NetworkCrowCorruptedArtifact.SetArtifactReference(lastPlayer.CurrentRoomHandler.CorruptAnyCrowArtifact());
				}
				else
				{
					//artifact uncorruption failsafe
					var allArtifacts2 = allArtifacts.GetCrowArtifacts();
					if (allArtifacts2 == null)
					{
						localPlayer.UpdateActionText(localPlayer.LanguageManager.GetTranslation(CST_transformedCapacityButton));
						return;
					}
				}
			}

			// Sent only when the method reaches the end, so the early returns above send no
			// corrupt event.
			RPCSend(_data: new[] { ReplicationType.EVENT_CROW_CORRUPT });
		}

		/// <summary>
		/// Make the players in the room glow for everyone
		/// </summary>
		public void OnUseTransformedSecondaryCapacity()
		{
			// return if we are not the local player or if we are dead
			if (!IsLocalPlayer || !localPlayer.IsAlive)
				return;
			
			// show the ability text
			using (VariableLock<bool>.Claim(ref LocalPlayer.SuppressUpdateLocalActionText, true))
				localPlayer.UpdateActionText(localPlayer.LanguageManager.GetTranslation(CST_secondaryTransformedcapacityButton));

			var roomHandler = localPlayer.CurrentRoomHandler;
			if (roomHandler is null)
				return;
			
			//Lock Ability from being used in room 
			(roomHandler as IAbilityLock).LockAbility();
			
			//gets all corrupt artifacts from all corrupt players in the room
			//grabs random artifact if there is no corrupted player in the room
			roomHandler.CorruptAnyCrowArtifact();

			//gets collection of players in the room
			var players = roomHandler.PlayersInsideRoom.Where(x => x != null && x.IsAlive && !x.IsCrowTranced()).ToList();
			var playersOutside = roomHandler.Room.TransformedCrowGlowTargets;
			// If anyone holds a cloak, the glow list switches from the room's outside targets to
			// the living untranced players inside the room.
			var cloak = GetPlayersWithCloak().FirstOrDefault();
			LogHandler.Log(ELogType.Classical, $"<color=orange>{cloak?.PlayerName} has a cloak</color>", this);
			if (cloak is not null)
				playersOutside = new List<PlayableEntity>(players);

			// Nothing to glow: no replication is sent.
			if (playersOutside.Count <= 0)
				return;

			RPCSend(_data: new[] { ReplicationType.PLAYER_COLLECTION,  playersOutside.GetNetworkString() });
		}
		

		/// <param name="corruptionIncrease"></param>
		public void OnArtifactCollected(int corruptionIncrease)
		{
			// do nothing
		}

		public void OnBecomeCorrupted()
		{
			// do nothing
		}

		/// <param name="otherPlayer"></param>
		public void OnCorruptSomeone(PlayableEntity otherPlayer)
		{
			// do nothing
		}

		public override void Update()
		{
			base.Update();
			
			if (!IsLocalPlayer || !localPlayer.IsAlive)
				return;

			// check to see the ability was used while sabotaging
			CrowCapacity ability1 = LocalPlayer.Ability(1) as CrowCapacity;
			CrowCapacity ability2 = LocalPlayer.Ability(2) as CrowCapacity;

			if (ability1 is not null)
				ability1.OriginalCooldown = capacityButton.IsActive || crowState > CrowState.Normal ? 3f : 10f;

			if (ability2 is not null)
				ability2.OriginalCooldown = secondaryCapacityButton.IsActive || crowState > CrowState.Normal ? 3f : 10f;

			// While the second ability is sabotaging, its button cooldown is held at 3 seconds
			// each frame.
			if (ability2 is not null && ability2.IsSabotaging())
				secondaryCapacityButton?.SetCooldown(3f);
		}

		/// <summary>
		/// create button
		/// </summary>
		/// <param name="_name"></param>
		/// <param name="_onClick"></param>
		/// <param name="_bind"></param>
		/// <param name="_sprite"></param>
		/// <param name="_cooldown"></param>
		/// <returns></returns>
		private UICooldownButton LoadButton(string _name, UnityAction _onClick, InputManager.EInputAction_GameControls _bind, Sprite _sprite, float _cooldown = 5f)
		{
			var button = UIElementRepository.CreateElement<UICooldownButton>(_onClick, _sprite);
			button.name = _name;

			var binding = InputManager.Instance.GetBinding(_bind);
			if (binding != null)
			{
				// A bound key gets a keybind label and a longer glow window; unbound buttons use
				// the default glow.
				button.SetKeybind(new HideTextOnClickUIKeybind(binding, 1));
				button.SetGlowTimeFrame(0f, 2f, 1f, 2f);
			}
			else
				button.SetGlowTimeFrame();

			button.StartCooldown(
				_cooldown
				);
			return button;
		}

		/// <summary>
		/// Initialize all the buttons used by Crow
		/// </summary>
		private void InitButtons()
		{
			// Existing buttons are destroyed first so repeated calls, such as after every meeting,
			// never stack duplicates.
			CleanButtons();
			//Corrupt
			capacityButton = LoadButton(nameof(capacityButton),
										() => CallRPC(() => OnUseCapacity()),
										InputManager.EInputAction_GameControls.GhostPower3,
										Resources.Load<Sprite>("Sprites/Data/Icons/corrupt_artifact"));
			//Count corrupted artifacts
			secondaryCapacityButton = LoadButton(nameof(secondaryCapacityButton),
										() => CallRPC(() => OnUseSecondaryCapacity()),
										InputManager.EInputAction_GameControls.GhostPower4,
										Resources.Load<Sprite>("Sprites/Data/Icons/corrupt_seeall"),
										10f);
			//Aoe kill
			transformedCapacityButton = LoadButton(nameof(transformedCapacityButton),
										() => CallRPC(() => OnUseTransformedCapacity()),
										InputManager.EInputAction_GameControls.GhostPower5,
										Resources.Load<Sprite>("Sprites/Data/Icons/explosion_custom"));
			//detect all players
			secondaryTransformedCapacityButton = LoadButton(nameof(secondaryTransformedCapacityButton),
										() => CallRPC(() => OnUseTransformedSecondaryCapacity()),
										InputManager.EInputAction_GameControls.GhostPower6,
										Resources.Load<Sprite>("Sprites/Data/Icons/corrupt_detect_all"));

			// kill button is unhidden via base.OnStart and SetVisibility from within base.OnPlayerStateUpdated

			switch (crowState)
			{
				case CrowState.Normal:

					ShowButton(capacityButton);
					ShowButton(secondaryCapacityButton);
					HideButton(transformedCapacityButton);
					HideButton(secondaryTransformedCapacityButton);
					break;

				case CrowState.Trance:

					HideButton(capacityButton);
					HideButton(secondaryCapacityButton);
					ShowButton(transformedCapacityButton);
					HideButton(secondaryTransformedCapacityButton);
					break;

				case CrowState.Transformed:

					HideButton(capacityButton);
					HideButton(secondaryCapacityButton);
					HideButton(transformedCapacityButton);
					ShowButton(secondaryTransformedCapacityButton);
					break;
			}
		}

		private void HideButtons()
		{
			if (capacityButton != null)
				capacityButton.gameObject.SetActive(false);
			if (secondaryCapacityButton != null)
				secondaryCapacityButton.gameObject.SetActive(false);
			if (transformedCapacityButton != null)
				transformedCapacityButton.gameObject.SetActive(false);
			if (secondaryTransformedCapacityButton != null)
				secondaryTransformedCapacityButton.gameObject.SetActive(false);
		}

		private void HideButton(UICooldownButton _buttonToHide)
		{
			if(_buttonToHide == null) 
				return;

			_buttonToHide.gameObject.SetActive(false);
		}

		private void ShowButton(UICooldownButton _buttonToShow)
		{
			if(_buttonToShow == null) 
				return;

			_buttonToShow.gameObject.SetActive(true);
		}

		private void CleanButtons()
		{
			if (capacityButton != null)
				Destroy(capacityButton.gameObject);
			if (secondaryCapacityButton != null)
				Destroy(secondaryCapacityButton.gameObject);
			if (transformedCapacityButton != null)
				Destroy(transformedCapacityButton.gameObject);
			if (secondaryTransformedCapacityButton != null)
				Destroy(secondaryTransformedCapacityButton.gameObject);
		}

		public override void OnReplication(params string[] replicationData)
		{
			switch (replicationData[0])
			{
			// crow has corrupted someone, point at the corrupted artifact in the room
			case ReplicationType.EVENT_CROW_CORRUPT:

				var roomHandler = localPlayer.CurrentRoomHandler;
				if (roomHandler == null)
					return;

				// perform a visual effect
				var anyCorruptedArtifact = roomHandler.GetAllArtifacts().GetAnyCorruptedCrowArtifact();
				VisualHandler.Instance.PerformActionOverTime(new VisualEffect()
				{
					Icon = this, Priority = 10, Amount = 2,
				}, (float alpha) =>
				{
					// the artifact or room may be gone by now
					if (anyCorruptedArtifact != null && roomHandler != null && anyCorruptedArtifact.transform != null)
						roomHandler.PointTargetAt(anyCorruptedArtifact.transform.position, 10, PointerHandler.Instance.SetSpriteAlpha(alpha), true, transferEverywhere: true);
				});

				break;
			case ReplicationType.PLAYER_COLLECTION:

				var players = FunctionUtility.GetNetworkString<List<PlayableEntity>>(replicationData[1]);

				// check for cloaks
				foreach (PlayableEntity cloaked in GetPlayersWithCloak())
				{
					LogHandler.Log(ELogType.Classical, $"<color=blue>{cloaked?.PlayerName}</color>", this);

					// check if it is a flag player
					var flaggedPlayer = (cloaked as BloodhavenPlayer);
					if (flaggedPlayer != null)
						flaggedPlayer.SetFlag(true);
				}

				// make the players glow for a while
				var glowRoomHandler = localPlayer.CurrentRoomHandler;
				if (glowRoomHandler == null)
					break;
				glowRoomHandler.SetGlowingTargets(players);
				// Glow lasts 5 seconds, then crow corruption visuals reload in the room the local
				// player is in by then.
				VisualHandler.Instance.PerformAction(new VisualEffect() { Icon = this, Priority = 10 }, () => 
				{
					var currentRoomHandler = localPlayer.CurrentRoomHandler;
					if (currentRoomHandler == null)
						return;
					currentRoomHandler.ClearGlowingTargets(); 
					currentRoomHandler.LoadCrowCorruption();
				}, 5f);
				break;
			}
		}

		/// <summary>
		/// Tranced players cannot be killed by the crow.
		/// </summary>
		public bool KillTargetPredicate(PlayableEntity target) => !target.IsCrowTranced();

		public UIButton GetKillButton() => killButton;
	}
}
