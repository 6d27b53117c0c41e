/*
 * Builds the Cuckoo role's kill button and Lay Egg button through UIManager.VentButton and keeps
 * both in step with round, death and sabotage events. Start creates the buttons and wires their
 * hold callbacks. OnStartRound wipes old eggs, re-arms the kill button and then, after a short
 * timer, calls OnReplication, which recomputes whether each button is usable from lockdown, death
 * and the egg count. Laying an egg runs three stages: hold start shows a placement circle, each
 * held tick may grow it, and hold end checks the spot with CanLayEgg, lowers the egg count, saves
 * the egg and spawns it through EggManager. Sabotage hooks override or disable both buttons until
 * the sabotage stops.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.PlayerManagers;
using TMPro;
using UnityEngine;
using UnityEngine.Scripting;
using UnityEngine.UI;
using Managers;

namespace Objects.PlayerRoles.Classic
{
	[RegisterRole(RoleType.Cuckoo)]
	[Preserve]
	public partial class Cuckoo : ClassicRole
	{
		/// <summary>
		/// Seconds of cooldown passed to the kill button when Start builds it.
		/// </summary>
		private const int KILL_COOLDOWN = 10;
		/// <summary>
		/// Seconds of cooldown for the Lay Egg button; a kill sets a shorter 5 second cooldown on
		/// it instead, see OnKillClick.
		/// </summary>
		private const int LAY_EGG_COOLDOWN = 15;

		// maxHeldTime (float)
		//   Measured in seconds and must be greater than 0.
		private float maxHeldTime;

		// FORBIDDEN_ROOMS_LAY_EGG (string[])
		//    A list of rooms that the Cuckoo is not allowed to lay her eggs in.
		private readonly string[] FORBIDDEN_ROOMS_LAY_EGG = new string[] {
			"Cafeteria",
			"Warehouse",
			"Electrical",
			"UpperEngine",
			"LowerEngine",
		};

		// KILL BUTTON
		private UICooldownButton killButton;

		// LAY EGG BUTTON
		private UICounterCooldownButton layEggButton;

		// Total eggs laid by Cuckoo.
		private int eggsLaid;

		// Maximum number of eggs that can be laid by the Cuckoo.
		private int maxEggs;

		public override string Name => "Cuckoo";

		public override string SpotlightText => "You're a snitch! Kill them both or get them lynched before\nthey have time to rat you out.";

		public override Color Color => ExtendedColors.cuckooOrange;

		public override bool CanVote => false;

		protected override bool CanVent => false;

		protected override Transform VentAnchor => Player.MyPlayerBody.SpriteHandler.transform.Find("CuckooVentSprite");

		protected override bool CanUseSecretPassageways => true;

		public override bool CanSeeInDark => true;

		public override bool TasksAreFake => false;

		public override bool CanHaveSpecialTasks => false;

		public override ESoundSFX IntroSound => ESoundSFX.GameStart_PurpleRole;

		public override string TeamName => ExtendedStrings.DuckTeamName;

		public override string EjectionText => "You cuckolded them.";

		public override int Difficulty => 3;

		public override bool DidWin(RoleType winnerRole)
		{
			// The Cuckoo plays on the ducks' team: it wins with them.
			return winnerRole == RoleType.Duck || winnerRole == RoleType.Cuckoo;
		}

		public override void Start()
		{
			Utils.Log("[Cuckoo-Start] Starting Cuckoo role.");
			base.Start();

			// The instance is renamed so that VentAnchor's Find call matches it, and it starts
			// inactive.
			ResourceHandler.GetOrLoadModAsset<GameObject>("CuckooVentSprite.prefab", sprite => {
				GameObject instance = Object.Instantiate(sprite, Player.MyPlayerBody.SpriteHandler.transform);
				instance.name = "CuckooVentSprite";
				instance.SetActive(false);
			});

			Utils.Log("[Cuckoo-Start] Setting up Kill button.");
			// The kill button is a broadcast button: GetReady runs when broadcasting begins, the
			// player outline is removed when it stops, and finishing a hold also runs OnKillClick.
			killButton = UIManager.VentButton.BroadcastButton(KILL_COOLDOWN, "Kill", CanKillIfLoaded, config => {
				config.OverlayIcon = GetKillButtonSprite();
			});

			killButton.OnBroadcastInit = GetReady;
			killButton.OnBroadcastStop = () => {
				Player.SetOutline(false);
				Utils.Log("[Cuckoo-GameStop] Cuckoo's Kill was interrupted.");
			};

			// Uses += so OnKillClick is added next to any hold-end handler the button already has,
			// unlike the egg callbacks below, which are assigned.
			killButton.OnHoldEnd += OnKillClick;

			Utils.Log("[Cuckoo-Start] Kill button set up.");

			// LAY EGG BUTTON INITIALIZATION
			Utils.Log("[Cuckoo-Start] Setting up Lay Egg button.");
			// The three hold callbacks form the laying sequence: start shows the placement circle,
			// each held tick may enlarge it, and end checks the spot and lays the egg.
			layEggButton = UIManager.VentButton.AbilityCounterButton(LAY_EGG_COOLDOWN, 0, "Lay Egg", config => {
				config.OverlayIcon = ResourceHandler.GetSprite("CuckooEggHeldIcon.png");
				config.ShowCooldownCounter = false;
			});

			layEggButton.OnHoldStart = OnLayEggStart;
			layEggButton.OnHeld = OnLayEggHeld;
			layEggButton.OnHoldEnd = OnLayEggEnd;

			Utils.Log("[Cuckoo-Start] Lay Egg button set up.");
		}

		public override void OnStartRound()
		{
			Utils.Log("[Cuckoo-OnStartRound] Starting Cuckoo role.");
			base.OnStartRound();

			// Eggs from the previous round are removed from the scene and from the saved
			// 'CuckooEgg' data before the buttons are re-armed.
			ClearAllEggs();

			Utils.Log("[Cuckoo-OnStartRound] Lay Egg button initialized.");

			Utils.Log("[Cuckoo-OnStartRound] Setting up Kill button.");
			killButton.Init();
			Utils.Log("[Cuckoo-OnStartRound] Kill button set up.");

			// Calls OnReplication after 0.15 seconds so that both button states are recomputed for
			// the new round rather than left as the last round set them.
			Timer.Add(new SimpleTimer(0.15f, false, () => OnReplication())); //Force recheck
		}

		public override void OnSabotage(string sabotageId, Vector3 sabotagePosition)
		{
			Utils.Log($"[Cuckoo-OnSabotage] Sabotage is {sabotagePosition}");
			if (sabotageId == ExtendedSabotageId.LightsOff && LocalData.LightsAreOff)
			{
				// While lights are off, both buttons get a cut-off override centred on the
				// sabotage position with a value of 4.5; OnSabotageStop clears it.
				layEggButton.SetCutOffOverride(sabotagePosition, 4.5f);
				killButton.SetCutOffOverride(sabotagePosition, 4.5f);
			}
			else if (sabotageId == ExtendedSabotageId.Lockdown && LocalData.LockdownIsActive)
			{
				// Lockdown switches both buttons off; they stay off until OnSabotageStop calls
				// OnReplication.
				layEggButton.IsEnabled = false;
				killButton.IsEnabled = false;
			}
		}

		public override void OnSabotageStop(string sabotageId)
		{
			if (sabotageId == ExtendedSabotageId.LightsOff)
			{
				layEggButton.ClearCutOffOverride();
				killButton.ClearCutOffOverride();
			}
			else if (sabotageId == ExtendedSabotageId.Lockdown)
			{
				// Nothing is re-enabled directly here: OnReplication rebuilds the kill button from
				// CanKill and the egg button from the egg count, so a dead Cuckoo or one with no
				// eggs stays disabled.
				OnReplication();
			}
		}

		public override void Update()
		{
			// The visibility radius is 7.5 anchor units when AspectRatioCutoff(4/3) is true and
			// 5.5 otherwise.
			float screenSize = UIManager.AspectRatioCutoff(4f/3f) ? 7.5f : 5.5f;
			Vector2 vector = Utils.WorldToAnchor(UIManager.Minigame.transform, Player.MyPlayerBody.transform.position);

			// Runs every frame. The egg button tweens to full scale when the player's anchored
			// position is within that radius of the button, and to zero scale otherwise.
			if (Vector2.Distance(vector, layEggButton.Button.GetComponent<RectTransform>().anchoredPosition) < screenSize)
				layEggButton.Button.transform.DOScale(1f, 0.35f);
			else layEggButton.Button.transform.DOScale(0f, 0.35f);
		}

		public override void OnDestroy()
		{
			Utils.Log("[Cuckoo-OnDestroy] Starting cleanup of Cuckoo.");
			base.OnDestroy();

			ClearAllEggs();
			// HuntStopped runs before the egg button is destroyed because it reads that button's
			// components.
			HuntStopped();

			if (killButton)
			{
				killButton.Destroy();
			}

			// LAY EGG BUTTON CLEANUP
			if (layEggButton)
				layEggButton.Destroy();

			Utils.Log("[Cuckoo-OnDestroy] Cleanup completed.");
		}

		public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
		{
			Utils.Log($"[Cuckoo-OnDeath] Starting Cuckoo OnDeath for reason: {deathReason}.");
			base.OnDeath(deathReason);

			ClearAllEggs();
			HuntStopped();

			// Refreshes the counter; the enabled check also requires !IsDead.
			SetLayEggCount();

			// BUTTONS CLEANUP
			if (killButton)
			{
				killButton.DeActivate();
			}

			if (layEggButton)
			{
				layEggButton.DeActivate();
			}
			Utils.Log($"[Cuckoo-OnDeath] OnDeath over for {PlayerId} for role {Role}.");
		}

		public override void OnReplication(params string[] replicationData)
		{
			base.OnReplication(replicationData);

			// During lockdown the kill button is forced off whatever CanKill returns.
			if (!LocalData.LockdownIsActive)
				ReactivateKillButton(CanKill());
			else
				ReactivateKillButton(false);

			SetLayEggCount();
		}

		public void SetMaxEggs(int max, float holdTime)
		{
			// eggsLaid starts equal to max and is lowered as eggs are laid, so it holds the number
			// of eggs still available; the counter text shows this value.
			maxEggs = max;
			eggsLaid = max;
			maxHeldTime = holdTime;

			SetLayEggCount();
		}

		private void SetLayEggCount()
		{
			if (!layEggButton)
				return;

			layEggButton.SetCounterText(eggsLaid);
			// The button is usable only when the Cuckoo is alive, at least one egg remains and no
			// lockdown is active. For example, after SetMaxEggs(3, ...) and three lays the counter
			// reads 0 and the button turns off.
			layEggButton.IsEnabled = !IsDead && eggsLaid > 0 && !LocalData.LockdownIsActive;
		}

		private void OnLayEggStart()
		{
			Utils.Log($"[Cuckoo-OnLayEggStart] Cuckoo starting to lay egg");
			// Resets the cancel flag so that a cancel from an earlier hold does not abort this
			// one; OnLayEggHeld and OnLayEggEnd both check it.
			CancelAbility = false;

			Player.TryClearAbilities();

			Chat.ShortNotification(ExtendedStrings.CuckooLayEggPosition);
			CircleManager.ShowCircle("CuckooEggPlacement", CircleManager.Size.M_50cm);
		}

		private void OnLayEggHeld(float heldTime)
		{
			if (CancelAbility)
				return;

			// Gives the held time as a percentage of maxHeldTime; with maxHeldTime 2 and heldTime
			// 1 it is 50. Each tick where it reaches CircleManager.Elapsed times 100 grows the
			// circle by one size step, until it reaches M_125cm.
			var percentHeld = heldTime / maxHeldTime * 100;
			if (percentHeld >= CircleManager.Elapsed * 100 && CircleManager.CurrentSize < CircleManager.Size.M_125cm)
				CircleManager.ShowCircle("CuckooEggPlacement", CircleManager.CurrentSize + 1);
		}

		private void OnLayEggEnd(float heldTime)
		{
			VisualUtils.HideCircle("CuckooEggPlacement");
			Player.ClearAbilities();

			// CanLayEgg is checked before the cancel flag. Both rejections start the normal
			// cooldown and use no egg.
			if (CanLayEgg() == false)
			{
				layEggButton.StartCooldown();
				return;
			}

			if (CancelAbility)
			{
				layEggButton.StartCooldown();
				return;
			}

			// Size grows with hold time. A 0 second hold gives 0.5. With maxHeldTime 2, a 1 second
			// hold gives 1.0. A 3 second hold gives 0.5 + 1.5 = 2.0, and because 3 exceeds 2.5 it
			// gets another 0.75, for 2.75.
			float eggSize = 0.5f;
			if (heldTime > 0f)
				eggSize = 0.5f + (heldTime / maxHeldTime);

			if (heldTime > maxHeldTime + 0.5f)
				eggSize += 0.75f;

			var targetTransform = layEggButton.TargetTransform;
			// When the visible circle is an objective circle, the egg is placed at that circle's
			// object instead of at the button's target.
			if (CircleManager.CurrentType == CircleManager.Type.Objective)
				targetTransform = CircleManager.Object.transform;
			CircleManager.HideAllCircles();

			// The egg is counted here, before it is saved and spawned one frame later.
			eggsLaid--;
			SetLayEggCount();
			ZoneManager.GetZoneFromPosition(targetTransform.position, out Zone layEggZone);

			Chat.ShortNotification(ExtendedStrings.CuckooLayedEgg(layEggZone != null ? layEggZone.Name : string.Empty, eggSize.ToString("0.0")));
			// Locks movement while the linear 2.5 curve animates and restores it when the
			// animation completes.
			Instance.StartNewCoroutine(Lerp.AnimateCurve(AnimationCurve.Linear(0f, 0f, 2.5f, 2.5f), (fx) => Player.CanMove = false, () => Player.CanMove = true));

			Instance.StartNewCoroutine(WaitUtils.WaitForFrames(1, (success) => {
				float commonCompleteX = 66f;
				float commonCompleteY = 110f;

				// Set egg data (keys: 'PlayerId' + '_CuckooEgg' + 'EggId')
				var egg = SaveLoadHandler.Instance.Database.GetPlayerSubcategory(PlayerId, "CuckooEgg");
				// The current time in ticks is the egg id. The saved keys and the EggManager call
				// share it, so both refer to the same egg.
				string eggId = System.DateTime.Now.Ticks.ToString();

				ObscuredString keyBase = $"{eggId}";
				// Each egg stores three entries in the player's 'CuckooEgg' subcategory, keyed
				// '<id>-Position', '<id>-Rotation' and '<id>-EggSize'; ClearAllEggs wipes the
				// whole subcategory.
				egg.GetOrAddObject($"{keyBase}-Position")
					.SetValue(targetTransform.position);
				egg.GetOrAddObject($"{keyBase}-Rotation")
					.SetValue(targetTransform.rotation);
				egg.GetOrAddObject($"{keyBase}-EggSize")
					.SetValue(eggSize);
				SaveLoadHandler.Instance.Database.SaveData(egg);

				// Call the EggManager.CreateEgg method
				EggManager.Instance.CreateEgg(targetTransform.position, Quaternion.Euler(0f, 0f, Random.Range(0f, 360f)), eggSize, CommunicationHandler.MyUser.ID, eggId);
			}));
		}

		// don't allow Cuckoo to place her eggs in Vents or the Minigame.
		private bool CanLayEgg()
		{
			// The checks run in order and the first failure decides. A player who cannot move, for
			// example during the freeze after a lay, cannot lay.
			if (!Player.CanMove)
				return false;

			// An empty forbidden list returns true at once, which also skips the overlap,
			// distance, vent and minigame checks below.
			if (FORBIDDEN_ROOMS_LAY_EGG == null || FORBIDDEN_ROOMS_LAY_EGG.Length == 0)
				return true;

			var targetTransform = layEggButton.TargetTransform;
			// The target spot must overlap a Player or Ground collider. The radius is 0.55 when
			// the target sits exactly on the player's position and 0.4 otherwise.
			if (!Physics2D.OverlapCircle(targetTransform.position,
					(targetTransform.position != Player.MyPlayerBody.transform.position ? 0.4f : 0.55f),
					((int) Masks.Player | (int) Masks.Ground)))
				return false;

			float distance = Vector2.Distance(targetTransform.position, Player.MyPlayerBody.transform.position);
			if (distance > 5f)
			{
				Utils.Log($"[Cuckoo-CanLayEgg] Distance is over 5f ({distance})");
				return false;
			}

			if (ZoneManager.GetZoneFromPosition(targetTransform.position, out Zone zone))
			{
				bool targetRoomIsForbidden = false;
				foreach (string str in FORBIDDEN_ROOMS_LAY_EGG)
				{
					// The match is a case-insensitive substring test, so a zone named, say,
					// 'LowerEngineRoom' counts as forbidden through 'LowerEngine'.
					if (zone.Name.ToLower().Contains(str.ToLower()))
					{
						targetRoomIsForbidden = true;
						break;
					}
				}
				// Scans the room's staches from the end. Every vent is distance-checked, with a
				// 0.5 radius.
				for (int i = zone.StacheCount - 1; i >= 0; i--)
				{
					Stache stache = StacheManager.GetStacheFromID(zone.RoomStaches[i]);
					if (stache != null && stache.Device.DeviceType == EDeviceType.Vent)
					{
						if (Vector2.Distance(targetTransform.position, stache.Spot.position) <= 0.5f)
						{
							Utils.Log($"[Cuckoo-CanLayEgg] Stache that was found {stache.Name} of type {stache.Device.DeviceType}.");
							return false;
						}

						continue;
					}
				}
				if (targetRoomIsForbidden)
				{
					Utils.Log($"[Cuckoo-CanLayEgg] Found a forbidden room for cuckoo's egg to be placed in {zone.Name}.");
					return false;
				}
				// This check sits inside the zone branch, so it applies only when the target lies
				// in a known zone; with no zone the method returns true.
				if (Instance.WhichShipLocationWeAreIn == EShipLocations.Minigame)
				{
					Utils.Log($"[Cuckoo-CanLayEgg] Cuckoo can't lay an egg in the minigame.");
					return false;
				}
			}

			return true;
		}

		public void OnEggLaid(int current, int max)
		{
			// Lowers the remaining egg count and refreshes the button's counter and enabled state.
			eggsLaid--;
			SetLayEggCount();
		}

		public void OnEggSmashed(int current)
		{
			// Smashing leaves the remaining count unchanged and only refreshes the button.
			SetLayEggCount();
		}

		public void ClearAllEggs()
		{
			Utils.Log($"[Cuckoo-ClearAllEggs] Removed {EggManager.Instance.RemoveAllEggs()} eggs.");

			var info = SaveLoadHandler.Instance.Database.GetPlayerSubcategory(PlayerId, "CuckooEgg");
			// Saves only when something was stored, which avoids a write for an empty subcategory.
			if (info.Objects.Count > 0)
			{
				info.Objects.Clear();
				SaveLoadHandler.Instance.Database.SaveData(info);
			}
		}

		private void HuntStarted()
		{
			if (!layEggButton)
				return;

			// Turns off AspectPosition so that the fixed anchored position (0, 288) and the 0.75
			// scale are not overridden; HuntStopped turns it back on.
			layEggButton.Button.GetComponent<AspectPosition>().enabled = false;
			layEggButton.Button.GetComponent<RectTransform>().anchoredPosition = new (0, 288);
			layEggButton.Button.transform.localScale = new (0.75f, 0.75f, 0.75f);

			int currentTargetCount = Player.ActivePlayerData.TargetNames.Count;
			Vector3 targetScale = new Vector3(1f, 1f, 1f);

			// Each target beyond the first lowers the per-target Y scale by 1/6 while Y stays at
			// or above 2/3. For example, 2 targets end with a count of 1 and Y at 5/6.
			while (currentTargetCount > 1 && targetScale.y >= 2 / 3f)
			{
				currentTargetCount--;
				targetScale.y -= 1f / 6f;
			}

			// The bound is inclusive, so children Target0 through Target{count} are scaled, one
			// more than the reduced count.
			for (int i = 0; i <= currentTargetCount; i++)
				layEggButton.Button.transform.Find($"AspectCanvas/Target{i}").transform.localScale = targetScale;
		}

		private void HuntStopped()
		{
			if (!layEggButton)
				return;

			// Restores the automatic positioning and full scale that HuntStarted changed.
			if (!layEggButton.Button.GetComponent<AspectPosition>().enabled)
				layEggButton.Button.GetComponent<AspectPosition>().enabled = true;

			layEggButton.Button.transform.localScale = new (1f, 1f, 1f);
		}

		public void ReactivateKillButton(bool enable)
		{
			if (killButton && IsPlayer)
			{
				// Within the if statement here is for us to override the cut off that happens with the Lights off Sabotage
				if (killButton.Enabled && !enable && killButton.TargetTransform.gameObject.GetComponentInParent<DummyPlayer>())
				{
					killButton.OriginalIsEnabled = enable;
					return;
				}

				// Otherwise any cut-off override is dropped and both enabled flags are set
				// together.
				killButton.ClearCutOffOverride();
				killButton.Enabled = enable;
				killButton.IsEnabled = enable;
			}
		}

		private void OnKillClick()
		{
			// A kill puts the egg button on a 5 second cooldown, shorter than its usual 15.
			layEggButton.StartCooldown(5f);
			SetLayEggCount();
		}

		// KILL FUNCTIONALITY
		public bool KillTargetPredicate(PlayableEntity target) =>
			CanKillPlayer(target) && LocalData.IsOutlineTarget(target);
	}
}
