/*
 * Lets the role compare the corruption of two players once per round and shows the result as morph
 * icons in children 1 and 2 of its cloned button's parent. Players are recorded through
 * OnReplication: the first becomes firstPlayer, and the next is placed with the seamstress effect.
 * A click while selling compares firstPlayer with the Seamstress's own entity. Otherwise, once a
 * first player exists, a click compares them if the Seamstress's stats can see her own ID, or else
 * records firstPlayer as the second entry. OnStartRound clears the recorded players, the used flag
 * and both icons.
 */
using System;
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.PlayerManagers;
using Objects.PlayerRoles.Classic;
using UnityEngine;
using UnityEngine.Scripting;
using UnityEngine.UI;
using Data;
using Handlers.GameHandlers;
using SolnoNia;

namespace Objects.PlayerRoles.Bloodhaven
{
	[Preserve]
	[RegisterRole(RoleType.BHCSeamstress)]
	public class Seamstress : Goose, ICorruptionRole
	{
		private UICooldownButton button;

		private bool hasUsedThisRound;

		/// <summary>
		/// Set by AddFirstPlayer. It is null until a first player is recorded and is cleared each
		/// round.
		/// </summary>
		private PlayableEntity firstPlayer;

		/// <summary>
		/// Player IDs recorded this round, first entry then second. OnReplication uses its count to
		/// decide which slot an incoming player fills and ignores IDs already present.
		/// </summary>
		private List<string> playerUserIDListInfo;

		public override string Name
		{
			get
			{
				return "Seamstress";
			}
		}

		public override string SpotlightText
		{
			get
			{
				return "Compare corruptions between two players";
			}
		}

		public override int Difficulty
		{
			get
			{
				return 3;
			}
		}

		[System.Reflection.Obfuscation(Exclude = false)]
		[Beebyte.Obfuscator.ReplaceLiteralsWithName]
		public override void Start()
		{
			base.Start();
			this.playerUserIDListInfo = new List<string>();
			this.button = UnityEngine.Object.Instantiate<UICooldownButton>(this.playableEntity.camera.rightHandButtonBaseRef.GetComponent<UICooldownButton>(), this.playableEntity.camera.rightHandButtonBaseRef.transform.parent);
			this.button.ButtonRef.onClick.AddListener(delegate()
			{
				this.OnCompareCorruptionClick();
			});
			if (PlayerHandler.Instance.localPlayer == this.playableEntity)
			{
				UISpotlight.Instance.SetRoleSpecificSetting("BH_Cultists_LifeLock", "Seamstress", "Uses Per Round");
			}
		}

		[System.Reflection.Obfuscation(Exclude = false)]
		[Beebyte.Obfuscator.ReplaceLiteralsWithName]
		public override void OnStartRound()
		{
			base.OnStartRound();
			this.hasUsedThisRound = false;
			this.playerUserIDListInfo.Clear();
			this.firstPlayer = null;
			this.button.SetButtonState(false, !this.hasUsedThisRound);
			// Children 1 and 2 of the button's parent hold the two comparison icons that
			// UpdateCorruptionIcons fills, and hiding them clears last round's result.
			this.button.transform.parent.GetChild(1).gameObject.SetActive(false);
			this.button.transform.parent.GetChild(2).gameObject.SetActive(false);
		}

		[System.Reflection.Obfuscation(Exclude = false)]
		[Beebyte.Obfuscator.ReplaceLiteralsWithName]
		private void OnCompareCorruptionClick()
		{
			if (this.hasUsedThisRound)
			{
				CmdClientRPC.PlayDenySound();
				return;
			}
			// On the selling path the list restarts with only the Seamstress's own ID, and the
			// ability is spent. The button is relabelled Reset and disabled before any comparison.
			if (this.playableEntity.IsSelling)
			{
				this.playerUserIDListInfo.Clear();
				this.hasUsedThisRound = true;
				this.button.buttonText.text = "Reset";
				this.playerUserIDListInfo.Add(this.playableEntity.PlayerId);
				this.button.SetButtonState(false, false);
				this.usedAbility = true;
				// With no first player yet, only the effect is placed at the Seamstress, pointing
				// down.
				if (this.firstPlayer == null)
				{
					UtilsBloodhaven.PositionSeamstressFX(this.playableEntity.transform.position, EDirection.Down, true);
					return;
				}
				Utils.SendCustomMessage("Corruption comparison", "Comparing corruption with " + Utils.AddColourToText(this.firstPlayer.PlayerName, this.firstPlayer.PlayerColor) + "...", this.firstPlayer.playerCanvas.gameIgnoreCanvasGroup, false, false, false, false);
				// If either entity is morphed, the real corruption is hidden and a single Raven
				// icon is shown as if both matched.
				if (this.IsAnyPlayerMorphed(this.firstPlayer))
				{
					this.UpdateCorruptionIcons(true, EMorphType.Raven, EMorphType.Raven);
					Utils.SendCustomMessage("Corruption comparison", Utils.AddColourToText(this.firstPlayer.PlayerName, this.firstPlayer.PlayerColor) + " and " + Utils.AddColourToText(this.playableEntity.PlayerName, this.playableEntity.PlayerColor) + " are morphed!", this.playableEntity.playerCanvas.gameIgnoreCanvasGroup, false, false, false, false);
				}
				else
				{
					// Each icon is Wolf for a corrupted entity. Otherwise it is the aura form when
					// the stats were set from an aura and that form is neither Raven nor Wolf, and
					// Raven in all other cases. The first icon is the Seamstress's own, the second
					// firstPlayer's. Example: a corrupted Seamstress and an uncorrupted first
					// player with no aura give different corruption, so Wolf and Raven both show.
					// Two uncorrupted entities show one Raven.
					this.UpdateCorruptionIcons(this.firstPlayer.roleController.corruptionHandler.IsCorrupted == this.playableEntity.roleController.corruptionHandler.IsCorrupted, this.playableEntity.roleController.corruptionHandler.IsCorrupted ? EMorphType.Wolf : ((this.playableEntity.statsManager.WasSetFromAura && this.playableEntity.roleController.formHandler.auraForm != EMorphType.Raven && this.playableEntity.roleController.formHandler.auraForm != EMorphType.Wolf) ? this.playableEntity.roleController.formHandler.auraForm : EMorphType.Raven), this.firstPlayer.roleController.corruptionHandler.IsCorrupted ? EMorphType.Wolf : ((this.firstPlayer.statsManager.WasSetFromAura && this.firstPlayer.roleController.formHandler.auraForm != EMorphType.Raven && this.firstPlayer.roleController.formHandler.auraForm != EMorphType.Wolf) ? this.firstPlayer.roleController.formHandler.auraForm : EMorphType.Raven));
				}
				// Both entities count this comparison in their stats.
				this.firstPlayer.statsManager.IncrementStat(StatsManager.StoreValues.TimesWithSeamstress, 1);
				this.playableEntity.statsManager.IncrementStat(StatsManager.StoreValues.TimesWithSeamstress, 1);
				return;
			}
			// Outside selling, nothing can be compared until OnReplication has recorded a first
			// player.
			if (this.firstPlayer == null)
			{
				CmdClientRPC.PlayDenySound();
				return;
			}
			// Runs the same comparison as the selling path, but the button label is left as it was
			// and the message uses role colours instead of player colours.
			if (this.playableEntity.statsManager.CanSeeID(EPlayerID.BHC_Seamstress))
			{
				this.hasUsedThisRound = true;
				this.button.SetButtonState(false, !this.hasUsedThisRound);
				if (this.IsAnyPlayerMorphed(this.firstPlayer))
				{
					this.UpdateCorruptionIcons(true, EMorphType.Raven, EMorphType.Raven);
					Utils.SendCustomMessage("Corruption comparison", Utils.AddColourToText(this.firstPlayer.PlayerName, this.firstPlayer.roleController.roleColor) + " and " + Utils.AddColourToText(this.playableEntity.PlayerName, this.playableEntity.roleController.roleColor) + " are morphed!", this.playableEntity.playerCanvas.gameIgnoreCanvasGroup, false, false, false, false);
				}
				else
				{
					this.UpdateCorruptionIcons(this.firstPlayer.roleController.corruptionHandler.IsCorrupted == this.playableEntity.roleController.corruptionHandler.IsCorrupted, this.playableEntity.roleController.corruptionHandler.IsCorrupted ? EMorphType.Wolf : ((this.playableEntity.statsManager.WasSetFromAura && this.playableEntity.roleController.formHandler.auraForm != EMorphType.Raven && this.playableEntity.roleController.formHandler.auraForm != EMorphType.Wolf) ? this.playableEntity.roleController.formHandler.auraForm : EMorphType.Raven), this.firstPlayer.roleController.corruptionHandler.IsCorrupted ? EMorphType.Wolf : ((this.firstPlayer.statsManager.WasSetFromAura && this.firstPlayer.roleController.formHandler.auraForm != EMorphType.Raven && this.firstPlayer.roleController.formHandler.auraForm != EMorphType.Wolf) ? this.firstPlayer.roleController.formHandler.auraForm : EMorphType.Raven));
				}
				this.firstPlayer.statsManager.IncrementStat(StatsManager.StoreValues.TimesWithSeamstress, 1);
				this.playableEntity.statsManager.IncrementStat(StatsManager.StoreValues.TimesWithSeamstress, 1);
				return;
			}
			// Without the ID check, firstPlayer is passed as the second entry. Its ID is appended
			// again and the effect is placed at its position, and the round's use is not spent.
			this.AddSecondPlayer(this.firstPlayer);
		}

		[System.Reflection.Obfuscation(Exclude = false)]
		[Beebyte.Obfuscator.ReplaceLiteralsWithName]
		public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
		{
			base.OnDeath(deathReason);
			if (this.button)
			{
				this.button.transform.SetParent(null);
				this.button.gameObject.SetActive(false);
				UnityEngine.Object.Destroy(this.button.gameObject);
			}
		}

		public void UpdateCorruptionIcons(bool isCorruptionSame, EMorphType firstPlayerMorphType, EMorphType secondPlayerMorphType)
		{
			// Matching corruption shows only the first icon and hides the second, while a mismatch
			// shows both.
			if (isCorruptionSame)
			{
				this.button.transform.parent.GetChild(1).gameObject.GetComponent<Image>().sprite = Components.SpriteBank.Instance.GetMorphSpriteFromEnum(firstPlayerMorphType, false);
				this.button.transform.parent.GetChild(1).gameObject.SetActive(true);
				this.button.transform.parent.GetChild(2).gameObject.SetActive(false);
				return;
			}
			this.button.transform.parent.GetChild(1).gameObject.GetComponent<Image>().sprite = Components.SpriteBank.Instance.GetMorphSpriteFromEnum(firstPlayerMorphType, false);
			this.button.transform.parent.GetChild(1).gameObject.SetActive(true);
			this.button.transform.parent.GetChild(2).gameObject.GetComponent<Image>().sprite = Components.SpriteBank.Instance.GetMorphSpriteFromEnum(secondPlayerMorphType, false);
			this.button.transform.parent.GetChild(2).gameObject.SetActive(true);
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
			if (this.button)
			{
				this.button.transform.SetParent(null);
				this.button.gameObject.SetActive(false);
				UnityEngine.Object.Destroy(this.button.gameObject);
			}
		}

		public override void OnReplication(params string[] replicationData)
		{
			base.OnReplication(replicationData);
			bool shouldAdd;
			// replicationData[0] is a bool flag, and when it is true, replicationData[1] is a
			// player user ID. A first value that does not parse as a bool, or a false flag,
			// changes nothing.
			if (bool.TryParse(replicationData[0], out shouldAdd))
			{
				if (shouldAdd)
				{
					PlayableEntity player = PlayableEntity.PlayerIdToPlayableEntityMap[Utils.ConvertPlayerUserIDToID(replicationData[1])];
					// Example: messages (True, A), (True, B) and (True, A) make A the first player
					// and B the second with its effect, and the repeat of A is ignored.
					if (!this.playerUserIDListInfo.Contains(player.PlayerId))
					{
						if (this.playerUserIDListInfo.Count == 0)
						{
							this.AddFirstPlayer(player);
						}
						else
						{
							this.AddSecondPlayer(player);
						}
					}
				}
				return;
			}
		}

		private void AddFirstPlayer(PlayableEntity firstPlayer_)
		{
			// Relabels the button to show that a comparison is now possible.
			this.button.buttonText.text = "Compare";
			this.firstPlayer = firstPlayer_;
			this.playerUserIDListInfo.Add(firstPlayer_.PlayerId);
		}

		private bool AddSecondPlayer(PlayableEntity secondPlayer_)
		{
			// With no first player yet, the player is recorded as first and false is returned.
			// True means a second ID was appended and the effect placed at the second player,
			// pointing by the offset from the first player.
			if (this.firstPlayer == null)
			{
				this.AddFirstPlayer(secondPlayer_);
				return false;
			}
			this.playerUserIDListInfo.Add(secondPlayer_.PlayerId);
			UtilsBloodhaven.PositionSeamstressFX(secondPlayer_.transform.position, Statics.OffsetToDirection(this.firstPlayer.transform.position, secondPlayer_.transform.position), false);
			return true;
		}

		public void OnArtifactCollected(int corruptionIncrease)
		{
		}

		public void OnBecomeCorrupted()
		{
		}

		public void OnCorruptSomeone(PlayableEntity otherPlayer)
		{
		}

		private bool IsAnyPlayerMorphed(PlayableEntity currentPlayer)
		{
			// True when either the Seamstress's own entity or the given player is morphed.
			return this.playableEntity.roleController.formHandler.IsMorphed || currentPlayer.roleController.formHandler.IsMorphed;
		}
	}
}
