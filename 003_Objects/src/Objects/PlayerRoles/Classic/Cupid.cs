using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.PlayerManagers;
using UnityEngine;
using UnityEngine.Scripting;
using Managers;

namespace Objects.PlayerRoles.Classic
{
	[RegisterRole(RoleType.Cupid)]
	[Preserve]
	public partial class Cupid : Duck
	{
		/// <summary>
		/// Cooldown in seconds applied at round start and when the mark button is created.
		/// </summary>
		public const float FirstMarkCooldown = 5f;

		// List of pairs of players that are linked
		private List<LinkedPair> linkedPairs;

		/// <summary>
		/// Ten colours, indexed by pairId modulo the array length.
		/// </summary>
		private static readonly Color32[] pairColors = new Color32[]
		{
			new Color32(255, 182, 193, 255), // Light Pink
			new Color32(255, 218, 185, 255), // Peach
			new Color32(221, 160, 221, 255), // Plum
			new Color32(255, 255, 204, 255), // Cream
			new Color32(173, 216, 230, 255), // Baby Blue
			new Color32(144, 238, 144, 255), // Light Green
			new Color32(255, 255, 224, 255), // Light Yellow
			new Color32(216, 191, 216, 255), // Light Purple
			new Color32(255, 160, 122, 255), // Light Salmon
			new Color32(176, 224, 230, 255), // Powder Blue
		};

		private bool markedOne;
		private EntityReference firstMarkedPlayer;
		private UICooldownButton markPlayerButton;

		public override string Name => "Cupid";

		public override string SpotlightText => "Choose a target and take a nap to link the chosen target with another player.\nIf either the host player, or the linked player, dies you both die.";

		public override bool HasSpotlightOverride => true;

		public override int Difficulty => 3;

		private struct LinkedPair
		{
			public EntityReference first;
			public EntityReference second;

			public LinkedPair(EntityReference first, EntityReference second)
			{
				this.first = first;
				this.second = second;
			}
		}

		public override void Start()
		{
			Utils.Log($"[Cupid-Start] Starting.");
			// Subscribed before base.Start, so marks are cleared on cleanup from the start.
			Player.OnPlayerCleanup += ClearAllMarks;
			base.Start();

			// A new list each Start, so no pairs carry over from an earlier instance.
			linkedPairs = new List<LinkedPair>();

			// Mark Player button
			Utils.Log($"[Cupid-Start] Mark button initialization...");
			// A target is valid if it can be marked and has the fake-task type. While the first
			// mark is held, that same player cannot be chosen again as the second.
			markPlayerButton = UIManager.BroadcastButton(FirstMarkCooldown, "Mark", (target) => CanMark(
				CanBeMarked((PlayableEntity) target) && IsFakeTaskType((PlayableEntity) target) &&
				(markedOne == false || firstMarkedPlayer.Id != ((PlayableEntity) target).PlayerId)
			), config => {
				config.ButtonType = EButtonType.Outline;
				config.OverlayIcon = GetMarkButtonSprite();
				config.TargetIcon = ResourceHandler.GetSprite("CupidTargetScopeButton.png");
				config.ShowButtonTarget = false;
			}, OnMarkClick);

			markPlayerButton.OnBroadcastInit = (buttonTarget) => {
				Player.SetBackgroundColor("#ab8c2d");
				// The first pick is highlighted grey. Before the first mark, players already
				// linked by Cupid are filtered out.
				if (markedOne)
				{
					GetReady((PlayableEntity) buttonTarget);
					((PlayableEntity) buttonTarget).SetOutline("#7a7a7a");
				}
				else GetReady((PlayableEntity) buttonTarget, pe => !pe.HasBeenLinkedByCupid());
			};
			markPlayerButton.OnBroadcastStop = () => {
				Player.ClearBackgroundColor();
				Player.SetOutline(false);
				// When no predicate target is in range, the grey outline of a held first mark is
				// put back after the reset above.
				if (InRangePredicateTargets.Count == 0 && buttonTarget != null)
				{
					if (markedOne)
						((PlayableEntity) buttonTarget).SetOutline("#7a7a7a");
				}
			};

			SegmentSpotlight = new (
				"How does Cupid work?",
				"To use Cupid, simply walk up to another player and bring up the map and take a nap.",
				"You mark a player once the nap is complete. The unlucky target has no idea who put a bounty on them, until it is too late.",
				"After ten seconds since the nap completed, you mark another player. Peace will be yours for another day.",
				"In the event that either of you die during the round, the other player will die shortly after from \"a broken heart\".",
				"What are Red Herrings?",
				"Red Herrings are impostors that don't gain any extra experience. They don't have the ability to vent without going into a stache, are more easily detected, and can't cheat like Traitors."
			);
		}

		public override void OnStartRound()
		{
			Utils.Log($"[Cupid-OnStartRound] Starting.");
			base.OnStartRound();

			// Every round begins with the mark button on its default cooldown.
			SetMarkDefaultCooldown();

			Utils.Log($"[Cupid-OnStartRound] Mark button initialized.");
		}

		private void OnMarkClick()
		{
			Utils.Log($"[Cupid-OnMarkClick] Starting OnMarkClick.");

			// The handler returns without toggling markedOne if the target is null, so the mark
			// stage is not advanced.
			if (markPlayerButton.TargetTransform == null)
			{
				Utils.Log($"[Cupid-OnMarkClick] Target is null");
				return;
			}

			if (markedOne)
			{
				Utils.Log($"[Cupid-OnMarkClick] Second target is being selected for link...");
				// The second mark sends the pair over the network. The pair id comes from
				// IncrementAbilityCount.
				SetLinkedPlayers(firstMarkedPlayer, markPlayerButton.TargetTransform.gameObject.GetComponentInParent<PlayableEntity>(), IncrementAbilityCount());
			}
			else
			{
				Utils.Log($"[Cupid-OnMarkClick] First target is being selected for link...");
				PlayableEntity target = markPlayerButton.TargetTransform.gameObject.GetComponentInParent<PlayableEntity>();
				firstMarkedPlayer = target;
			}

			// If it's the second mark, we are marking a second player to link to the first one.
			markedOne = !markedOne;

			Utils.Log($"[Cupid-OnMarkClick] OnMarkClick finished.");
		}

		public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
		{
			ClearAllMarks();
			base.OnDeath(deathReason);
		}

		// Communicate that the player has been marked as the linked player.
		public override void OnReplication(params string[] replicationData)
		{
			base.OnReplication(replicationData);

			// Expected layout: [1] tag, [2] first id, [3] second id, [4] pair id. Any other length
			// is ignored.
			if (replicationData.Length >= 3)
				Utils.Log($"[Cupid-OnReplication] Replication is {replicationData[1]} and {replicationData[2]}.");
			// If the player is marked as the first player of a pair and the action is to link the players...
			if (replicationData.Length == 5 && replicationData[1].StartsWith("LinkedPair"))
			{
				Utils.Log($"[Cupid-OnReplication] Second player found: {PlayerId}");

				var member1Ref = new EntityReference(replicationData[2]);
				var member2Ref = new EntityReference(replicationData[3]);
				var member1 = member1Ref.GetEntity();
				var member2 = member2Ref.GetEntity();
				// Either member not resolvable locally aborts without adding a pair.
				if (member1 == null || member2 == null)
				{
					Utils.Log($"[Cupid-OnReplication] target is missing.");
					return;
				}

				if (int.TryParse(replicationData[4], out int pairId) == false)
				{
					Utils.Log($"[Cupid-OnReplication] Cannot get pair id");
					return;
				}

				// Member1 should be the cupid's person
				if (member1.PlayerId == PlayerId)
				{
					(member1, member2) = (member2, member1);
					(member1Ref, member2Ref) = (member2Ref, member1Ref);
				}

				Utils.Log($"[Cupid-OnReplication] Linking {member1.PlayerId} with {member2.PlayerId} with pair id {pairId}.");
				// Add the linked pair to the list.
				linkedPairs.Add(new (member1Ref, member2Ref));

				// Set the colors of the linked players, they must be the same for both, hence why we do first and second, instead of firstMarkedPlayer and target.
				SetLinkedPlayerColors(member1Ref, member2Ref, pairId);
				Utils.Log($"[Cupid-OnReplication] LinkedPair's setup is over.");
				return;
			}

			// If the linked player is dead, the other one should also die and tell everyone about it.
			if (replicationData.Length == 3 && replicationData[1] == "LinkedDeath")
			{
				Utils.Log($"[Cupid-OnReplication] Player {PlayerId} is {IsPlayerLinked(PlayerId)} linked after {replicationData[2]}'s death.");
				// If the player is linked...
				if (IsPlayerLinked(PlayerId))
				{
					// Find the entry and get the second player out.
					foreach (var link in linkedPairs)
					{
						Utils.Log($"[Cupid-OnReplication] Checking {link.first.Id} and {link.second.Id} Linked pair.");
						if (link.first.Id == replicationData[2] || link.second.Id == replicationData[2])
						{
							PlayableEntity linkedPlayer = link.first.Id == replicationData[2] ? link.second.GetEntity() : link.first.GetEntity();

							// ... and tell the player that their significant other has died of a broken heart.
							Instance.StartNewCoroutine(Lerp.NextFrame((fx) => SetMurdered(EDeathReason.ItWasAccident, replicationData[2])));

							Utils.Log($"[Cupid-OnReplication] Linked player is {linkedPlayer.PlayerId} and is {linkedPlayer.IsDead} dead.");

							// Removing from the list inside foreach is only valid because the loop
							// breaks right after.
							linkedPairs.Remove(link);
							if (linkedPairs.Count <= 0)
							{
								// With no pairs left, the next mark starts again as a first mark.
								ResetMark();
							}

							if (!linkedPlayer.IsDead)
								UnLinkPlayer(linkedPlayer, true);

							if (!IsDead)
								UnLinkPlayer(Player, true);

							Utils.Log($"[Cupid-OnReplication] Player should be unlinked by now.");

							// After breaking the loop: no use for checking the other pairs.
							break;
						}
					}
				}

				// Return out of the function so we don't do any useless checking.
				Utils.Log($"[Cupid-OnReplication] End OnReplication.");
				return;
			}
		}

		public void ResetMark() => markedOne = false;

		public void SetMarkDefaultCooldown() => markPlayerButton.StartCooldown(FirstMarkCooldown);

		/// <summary>
		/// Sets the colors of the linked players.
		/// Picks a color from pairColors based on the pair id and sets it as the color of the two players.
		/// </summary>
		/// <param name="pairId">The pair's id</param>
		/// <param name="first">the first ID of the linked pair</param>
		/// <param name="second">The reference of the second player</param>
		private void SetLinkedPlayerColors(EntityReference first, EntityReference second, int pairId)
		{
			// Pick a color from the pair id.
			Color32 color = pairColors[0];

			// For example, pairId 13 with 10 colours gives index 3.
			int colorIndex = pairId % pairColors.Length;
			color = pairColors[colorIndex];
			Utils.Log($"[Cupid-SetLinkedPlayerColors] Setting colors for players. First is {first.Id} and second is {second.Id}, color is {color} at index {colorIndex}.");

			// Set the colors of the linked players. The colors are the same to indicate that they are linked.
			Color outlineColor = Color.Lerp(color, new Color32(200, 200, 200, 255), 0.3f);
			outlineColor.a = color.a;

			Subtitle marker = LocalData.MyPrivateTargetInfo.SubtitleManager.CreatePublic($"{ResourceHandler.GetEmojiTag("Symbol_Heart.png")} {color.ToHex()}", "!");
			// The local player's member gets the heart outline and the other member gets a
			// coloured name. Otherwise it is reversed.
			if (first.GetEntity().IsPlayer)
			{
				first.GetEntity().SetOutline(outlineColor, (_) => marker);
				second.GetEntity().SetNameText($"<color=\"{color.ToHex()}\">{second.GetEntity().PlayerName}</color>");
			}
			else
			{
				first.GetEntity().SetNameText($"<color={color.ToHex()}>{first.GetEntity().PlayerName}</color>");
				second.GetEntity().SetOutline(outlineColor, (_) => marker);
			}
		}

		public void SetLinkedPlayers(EntityReference first, EntityReference second, int pairId)
		{
			Utils.Log($"[Cupid-SetLinkedPlayers] Starting SetLinkedPlayers Function with {first.Id} and {second.Id}.");

			// The payload is "firstId|secondId|pairId" under the tag LinkedPair.
			Player.RpcSendCustomData("LinkedPair", $"{first.Id}|{second.Id}|{pairId}");
		}

		public void SetLinkedPlayers(string firstPlayerId, string secondPlayerId, int pairId)
		{
			Utils.Log($"[Cupid-SetLinkedPlayers] Starting SetLinkedPlayers Function with {firstPlayerId} and {secondPlayerId}.");

			Player.RpcSendCustomData("LinkedPair", $"{firstPlayerId}|{secondPlayerId}|{pairId}");
		}

		public void UnLinkPlayers(EntityReference first, EntityReference second)
		{
			Utils.Log($"[Cupid-UnLinkPlayers] Starting Unlink");
			UnLinkPlayers(first.Id, second.Id);
		}

		public void UnLinkPlayers(string firstPlayerId, string secondPlayerId)
		{
			Utils.Log($"[Cupid-UnLinkPlayers] Start UnLinkPlayer function");

			// A null id on either side leaves every pair untouched.
			if (firstPlayerId == null || secondPlayerId == null)
			{
				Utils.Log($"[Cupid-UnLinkPlayers] One of the players was null, leaving function. First is {firstPlayerId} and second is {secondPlayerId}.");
				return;
			}

			if (IsPlayerLinked(firstPlayerId))
			{
				Utils.Log($"[Cupid-UnLinkPlayers] {firstPlayerId} is linked. Searching linked pairs list...");
				// Only the first pair containing firstPlayerId is unlinked. The break keeps the
				// removal from disturbing the enumeration.
				foreach (var pair in linkedPairs)
				{
					if (pair.first.Id == firstPlayerId || pair.second.Id == firstPlayerId)
					{
						Utils.Log($"[Cupid-UnLinkPlayers] Found matching pair. First is {pair.first.Id}, second is {pair.second.Id}. Unlinking...");
						UnLinkPlayer(pair.first);
						UnLinkPlayer(pair.second);

						Utils.Log($"[Cupid-UnLinkPlayers] Pair removed from linked pairs.");
						linkedPairs.Remove(pair);
						break;
					}
				}

				Utils.Log($"[Cupid-UnLinkPlayers] Done looking for pairs. pairs contains {linkedPairs.Count} entries remaining.");
			}
			else
			{
				Utils.Log($"[Cupid-UnLinkPlayers] Target isn't linked: couldn't find player with the id of '{firstPlayerId}' in the list of linked pairs");
			}
		}

		/// <param name="linkedPlayer">The player object to unlink</param>
		public void UnLinkPlayer(EntityReference linkedPlayer, bool skipLinkedPairsCheck = false, bool forceNameColorChange = false)
		{
			Utils.Log($"[Cupid-UnLinkPlayer] Starting with player {linkedPlayer.Id} and linked pairs length is {linkedPairs.Count}.");

			// skipLinkedPairsCheck lets callers clear visuals for a player no longer in
			// linkedPairs.
			if (!skipLinkedPairsCheck && !IsPlayerLinked(linkedPlayer.Id))
			{
				Utils.Log($"[Cupid-UnLinkPlayer] Player isn't linked and skipLinkedPairsCheck is false.");
				return;
			}

			var player = linkedPlayer.GetEntity();
			Utils.Log($"[Cupid-UnLinkPlayer] Important checks are done. player is {player.PlayerId}.");
			player.ClearNetObject("Outline_Color");
			player.ClearNetObject("_NameText");
			// Both the networked values and the local outline and name are reset.
			player.SetOutline(Color.clear, _ => null);
			player.SetNameText("");
			Utils.Log($"[Cupid-UnLinkPlayer] Player is null? should be false and is {player.PlayerId == null}.");

			// A linked Duck gets its impostor outline back and also unlinks this Cupid's own
			// player.
			if (player.PlayerRole is Duck duckRole && duckRole.IsPlayerLinked(linkedPlayer.Id))
			{
				duckRole.SetImpostorOutlineSeenByMe();
				UnLinkPlayer(Player.PlayerData.PlayerId);
			}
			else if (LocalData.FakeTaskCount > 0)
			{
				player.SetOutline(ExtendedColors.duckOrange);
			}

			Utils.Log($"[Cupid-UnLinkPlayer] Updating role options for player {(player.PlayerRole == null ? "wtf null player role??" : player.PlayerRole.ToString())}.");
			player.UpdateRoleOptions(CauseOfActionCommunicator.UpdateOptionsCause.RoleSpecific);
			Utils.Log($"[Cupid-UnLinkPlayer] Role options have been updated.");
		}

		public bool IsPlayerLinked(EntityReference player)
		{
			return IsPlayerLinked(player.Id);
		}

		public bool IsPlayerLinked(string playerId)
		{
			// A null id is never linked.
			if (playerId == null)
				return false;
			foreach (var pair in linkedPairs)
				if (pair.first.Id == playerId || pair.second.Id == playerId)
					return true;
			return false;
		}

		/// <summary>
		/// Look for a pair with the player's name, any pair matching, return them. Do so recursively until all pair entries have been explored.
		/// </summary>
		/// <param name="player">The player to look for a pair for.</param>
		/// <param name="currentList">The current list of linked players</param>
		public List<EntityReference> GetAllLinkedPlayers(EntityReference player, List<EntityReference> currentList = null)
		{
			if (currentList == null)
			{
				currentList = new List<EntityReference>();
			}

			if (player == null)
			{
				return currentList;
			}

			Utils.Log($"[Cupid-GetAllLinkedPlayers] Looking for linked pairs for {player.Id}...");
			foreach (var pair in linkedPairs)
			{
				EntityReference? theOneWeSearchedFor = null;
				if (pair.first.Id == player.Id)
					theOneWeSearchedFor = pair.first;

				if (pair.second.Id == player.Id)
					theOneWeSearchedFor = pair.second;

				if (theOneWeSearchedFor != null)
				{
					Utils.Log($"[Cupid-GetAllLinkedPlayers] Found a pair for {player} -> {theOneWeSearchedFor}.");
					if (!currentList.Contains(theOneWeSearchedFor))
					{
						currentList.Add(theOneWeSearchedFor);
						var newRef = theOneWeSearchedFor == pair.first ? pair.second : pair.first;
						if (PlayerManager.Remote.IsPlayer(newRef) && (newRef.GetEntity().IsDead || newRef.GetEntity().Disconnected))
						{
							continue;
						}
						else
						{
							GetAllLinkedPlayers(newRef, currentList);
						}
					}
				}
			}

			return currentList;
		}

		private bool CanBeMarked(PlayableEntity target)
		{
			// A player already in a pair can never be marked.
			if (IsPlayerLinked(target.PlayerId))
				return false;
			// For the local player, only outline targets that are not players are markable.
			// Otherwise any non-player target is markable.
			if (IsPlayer)
			{
				if (LocalData.IsOutlineTarget(target))
				{
					if (target.IsPlayer)
						return false;

					return true;
				}

				return false;
			}

			return !target.IsPlayer;
		}
	}
}
