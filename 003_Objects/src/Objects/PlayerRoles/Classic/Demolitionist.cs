/*
 * Gives the Demolitionist a broadcast 'Bombed' button that plants a trap on a valid target.
 * OnBombClick freezes the player and draws a circle at the target's position. It then picks a
 * traitor stache reachable from the player's room that is nearest the target, by grouping staches
 * into whole-unit distance buckets. After two frames it registers the trap and queues an id for
 * later removal. Cooldowns come from the shared kill cooldown setting, and OnBroadcastInit chooses
 * between that setting and zero for each target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.PlayerManagers;
using UnityEngine;
using UnityEngine.Scripting;
using Managers;

namespace Objects.PlayerRoles.Classic
{
	[RegisterRole(RoleType.Demolitionist)]
	[Preserve]
	public partial class Demolitionist : Duck
	{
		private UICooldownButton button;

		private float cooldown;

		public override string Name => "Demolitionist";

		public override string SpotlightText => "Deal damage to the ship before any available sabotages simply via placing a bomb.";

		public override bool HasSpotlightOverride => true;

		public override int Difficulty => 1;

		public override void Start()
		{
			Utils.Log($"[Demolitionist-Start] Starting.");
			base.Start();

			button = UIManager.BroadcastButton(LocalData.Reference.KillCooldown.Value, "Bombed", CanBombTarget, config => {
				config.OverlayIcon = GetKillButtonSprite();
				config.TargetIcon = ResourceHandler.GetSprite("DemolitionistTargetBombButton.png");
			}, OnBombClick);

			button.OnBroadcastInit = target => {
				Player.SetBackgroundColor("#8a0000");
				PlayableEntity buttonTarget = (PlayableEntity) target;
				// The cooldown applies only when imposter kills have cooldowns and the target is
				// either not a fake-task type or fake-task kills are allowed. For example, a
				// fake-task target with ImpostorsKillTheirFakeTasks off gets 0.
				bool shouldHaveCooldown = LocalData.ImpostersKillHaveCooldown && (IsFakeTaskType(buttonTarget) && LocalData.ImpostorsKillTheirFakeTasks || !IsFakeTaskType(buttonTarget));
				cooldown = shouldHaveCooldown ? LocalData.Reference.KillCooldown.Value : 0f;
				button.StartCooldown(cooldown);
				GetReady(buttonTarget);
			};

			button.OnBroadcastStop = () => {
				Player.ClearBackgroundColor();
				Player.SetOutline(false);
			};

			SegmentSpotlight = new (
				"How does Demolitionist work?",
				"By hitting the \"Bomb\" button from within range of another player, an incendiary device will be placed at their location after a 7.5 second fuse time has elapsed.",
				"However, an impostor-sided stache will be required after 7.5 seconds to prime the bomb. This will take a whole 5 seconds to interact.",
				"If for whatever reason the stache is destroyed after the bomb is placed, it will also be removed from play. You'll need a new one in order to finish the bomb placement and send the bomb off.",
				"Should the bomb be safely stowed away in some stache, it will stay there until disarmed or: \"Didn't your mother ever teach you how to use your drawers?\".",
				"How casual.",
				"While an impostor winning seems inevitable, crewmates may be able to disarm the bomb by using devices. This is a one crew mate at a time action, which requires separate crew that have access to remotely activating the device to end the disarming process.",
				"What is a RF-based device?",
				"Some devices can be remotely activated through a network of nearby devices based on how many antennas are linked up to it.",
				"Effectively, you can remotely operate a stache that is turned off by powering up (not turning on) a nearby stache that is in front of an antenna already turned on (which, in turn, also powers up the antenna). Every device can be operated remotely from a line of antennas. I feel like I'm back in Ghostbusters at this point.",
				"For all who love fuzz, the point is: Devices can allow you to remotely interact with them (again, not turning them on) by being in front of them."
			);
		}

		public override void OnStartRound()
		{
			Utils.Log($"[Demolitionist-OnStartRound] Starting.");
			base.OnStartRound();

			cooldown = LocalData.Reference.KillCooldown.Value;
			// The round begins with the button ready. The cooldown field is reset, but the button
			// is not started with it.
			button.StartCooldown(0);

			Utils.Log($"[Demolitionist-OnStartRound] Kill button initialized.");
		}

		public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
		{
			Utils.Log($"[Demolitionist-OnDeath] Starting.");
			base.OnDeath(deathReason);
			Player.ClearAbilities();
			if (button)
				button.DeActivate();

			button.StartCooldown(0);
			Utils.Log($"[Demolitionist-OnDeath] OnDeath over for {PlayerId} for role {Role}.");
		}

		private void OnBombClick()
		{
			Utils.Log("[Demolitionist-OnBombClick] Starting OnBombClick.");
			if (button.TargetTransform == null)
			{
				return;
			}

			Player.TryClearAbilities();

			CircleManager.ShowCircle();
			// Make a noise
			Chat.ShortNotification(ExtendedStrings.DemolitionistCanHearTicking);

			PlayableEntity target = button.TargetTransform.gameObject.GetComponentInParent<PlayableEntity>();
			if (target == null)
			{
				Utils.Log($"[Demolitionist-OnBombClick] Can't find target!!");
				button.StartCooldown();
				return;
			}

			Utils.Log($"[Demolitionist-OnBombClick] Let's go for target {target.PlayerId}");

			// Movement is locked while the curve animates. On completion abilities are cleared
			// rather than movement being set back directly.
			Instance.StartNewCoroutine(Lerp.AnimateCurve(AnimationCurve.Linear(0f, 0f, 2.5f, 2.5f), (fx) => Player.CanMove = false, () => Player.ClearAbilities()));

			VisualUtils.LoadSpriteFromResource("MapDependencies/arrowGuide.png", (sprite) => {
				var pos = target.Position;
				var circle = new GameObject("CircleTimer");
				var rend = circle.AddComponent<SpriteRenderer>();
				// A circle sprite from VisualUtils.CreateCircle in transparent white marks the
				// bomb spot on the PlayerOnFloor layer.
				circle.transform.position = pos;
				circle.layer = (int) Layer.PlayerOnFloor;
				circle.transform.localScale = new Vector3(1f, 1f, 1f);
				rend.sprite = VisualUtils.CreateCircle(64);
				rend.color = ExtendedColors.transparentWhite;

				List<Tuple<List<Stache>, int>> stacheGroupsSorted = new List<Tuple<List<Stache>, int>>();
				// The first pass builds empty buckets, one per rounded-up distance, kept in
				// ascending order. Distances 3, 7 and 5 give buckets 3, then 7, then 5 inserted
				// before 7, for 3, 5, 7. Missing staches and ones not pathable from the player's
				// room are skipped.
				foreach (string id in LocalData.SpawnedStacheIDs_Traitors)
				{
					Stache stache = StacheManager.GetStacheFromID(id);
					if (!(stache != null) || !VisualUtils.IsPathable(Player.PlayerData.RoomName, stache.RoomName))
					{
						Utils.Log($"[Demolitionist-BombWasPlanted] invalid Traitor stache");
						continue;
					}

					var dist = (int) Math.Ceiling(Vector2.Distance(pos, stache.Position));
					if (stacheGroupsSorted.Count == 0 || dist > stacheGroupsSorted[stacheGroupsSorted.Count - 1].Item2)
					{
						stacheGroupsSorted.Add(new Tuple<List<Stache>, int>(new List<Stache>(), dist));
					}
					else
					{
						for (int i = 0; i < stacheGroupsSorted.Count; i++)
						{
							if (dist <= stacheGroupsSorted[i].Item2)
							{
								stacheGroupsSorted.Insert(i, new Tuple<List<Stache>, int>(new List<Stache>(), dist));
								break;
							}
						}
					}
				}

				// If no traitor stache is reachable, the visuals are removed and the button
				// restarts its cooldown without planting anything.
				if (stacheGroupsSorted.Count == 0)
				{
					Utils.Log($"[Demolitionist-BombWasPlanted] traitor stache was not found.");
					CircleManager.HideAllCircles();
					circle.Destroy();
					button.StartCooldown();
					return;
				}

				foreach (string id in LocalData.SpawnedStacheIDs_Traitors)
				{
					Stache stache = StacheManager.GetStacheFromID(id);
					if (stache == null || !VisualUtils.IsPathable(Player.PlayerData.RoomName, stache.RoomName))
						continue;

					var dist = (int) Math.Ceiling(Vector2.Distance(pos, stache.Position));
					// Each stache goes into the first bucket whose distance is at least its own.
					// That bucket has exactly its distance, since the first pass created one for
					// it.
					for (int i = 0; i < stacheGroupsSorted.Count; i++)
					{
						if (dist <= stacheGroupsSorted[i].Item2)
						{
							stacheGroupsSorted[i].Item1.Add(stache);
							break;
						}
					}
				}

				Tuple<List<Stache>, int> result = null;
				foreach (Tuple<List<Stache>, int> pair in stacheGroupsSorted)
				{
					Utils.Log($"[Demolitionist] StacheGroup -> {string.Join(", ", pair.Item1.Select(s => s.Name))} and distance {pair.Item2}");
					// Keeps a non-empty bucket with the smallest distance. Because buckets are
					// ascending, this is the group of staches nearest the target, and one of them
					// is then chosen at random.
					if (pair.Item1.Count > 0 && (result == null || pair.Item2 <= result.Item2))
					{
						result = pair;
					}
				}

				Stache finalStache = result.Item1[UnityEngine.Random.Range(0, result.Item1.Count)];
				Utils.Log($"[Demolitionist-BombWasPlanted] Stache #{result.Item1.Count} was found {finalStache.Name}, separation={result.Item2}");
				Instance.StartNewCoroutine(WaitUtils.WaitForFrames(2, (fx) => {
					Chat.AddNotification("Kill Locations", $"Location: {target.RoomName}");
					// For a fake-task target when fake-task kills are on, the stache's id is
					// queued for removal; otherwise the target's player id is queued.
					if (LocalData.ImpostorsKillTheirFakeTasks && LocalData.IsFakeTaskPlayer(target))
						LocalData.AddTrapIDsToRemove(finalStache.UniqueStacheID);
					else
						LocalData.AddTrapIDsToRemove(target.PlayerId);
					// The trap id joins the target's player id and the stache's unique id.
					Instance.StartNewCoroutine(ToolUtils.AddTrap(Player.PlayerName, target.PlayerId + finalStache.UniqueStacheID, target.MyNetworkedObjectData, target.Position, "PlayerRoles/DemolitionistRole/DemolitionistMineSmall.png"));
				}));

				CircleManager.HideAllCircles();
				circle.Destroy();
			});
		}

		/// <summary>
		/// Non-player entities pass the second test, while player targets must not be impostors.
		/// </summary>
		private bool CanBombTarget(PlayableEntity target) =>
			CanKillTargetType(target) &&
			(!target.IsPlayer || (target.IsPlayer && !IsImpostor(target)));
	}
}
