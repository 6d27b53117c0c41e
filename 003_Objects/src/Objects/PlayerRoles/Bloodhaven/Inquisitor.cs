/*
 * Gives the role a cloned right-hand button that, once per round, starts a query on the currently
 * targeted entity if that target passes CanQueryTarget. OnStartRound clears the per-round flag and
 * re-enables the button, and the button is torn down on death or destruction. When the role is
 * selling, a click first ends any running query and then starts the query with no callback, so no
 * detection stat is counted.
 */
using System;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.PlayerManagers;
using Objects.PlayerRoles.Classic;
using UnityEngine;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.Bloodhaven
{
	[Preserve]
	[RegisterRole(RoleType.BHCInquisitor)]
	public class Inquisitor : Goose, ICorruptionRole
	{
		private UICooldownButton button;

		private bool hasUsedThisRound;

		public override string Name
		{
			get
			{
				return "Inquisitor";
			}
		}

		public override string SpotlightText
		{
			get
			{
				return "Discover corrupted players";
			}
		}

		public override int Difficulty
		{
			get
			{
				return 3;
			}
		}

		public override void Start()
		{
			base.Start();
			this.button = UnityEngine.Object.Instantiate<UICooldownButton>(this.playableEntity.camera.rightHandButtonBaseRef.GetComponent<UICooldownButton>(), this.playableEntity.camera.rightHandButtonBaseRef.transform.parent);
			this.button.ButtonRef.onClick.AddListener(delegate
				{
					this.OnDetectCorruptionClick();
				});
			if (PlayerHandler.Instance.localPlayer == this.playableEntity)
			{
				// Both settings are registered only on the local player's spotlight.
				UISpotlight.Instance.SetRoleSpecificSetting("BH_Cultists_LifeLock", "Inquisitor", "Uses Per Round");
				UISpotlight.Instance.SetRoleSpecificSetting("BH_Cultists_InquisitorSuicides", "Inquisitor", "Suicides Per Round");
			}
		}

		public override void OnStartRound()
		{
			base.OnStartRound();
			this.hasUsedThisRound = false;
			// hasUsedThisRound was just set to false, so this enables the button.
			this.button.SetButtonState(false, !this.hasUsedThisRound);
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
			// The Unity bool check skips a button that is missing or already destroyed.
			if (this.button)
			{
				this.button.transform.SetParent(null);
				this.button.gameObject.SetActive(false);
				UnityEngine.Object.Destroy(this.button.gameObject);
			}
		}

		[System.Reflection.Obfuscation(Exclude = false)]
		[Beebyte.Obfuscator.ReplaceLiteralsWithName]
		private void OnDetectCorruptionClick()
		{
			if (this.hasUsedThisRound)
			{
				CmdClientRPC.PlayDenySound();
				return;
			}
			// Stays null on the selling path, so StartQueryPlayer below gets no callback there.
			Action<bool, ETeam> callback = null;
			if (this.playableEntity.IsSelling)
			{
				this.OnDetectCorruptionReset();
			}
			else
			{
				// Runs when the query reports back. By then hasUsedThisRound is true, so the
				// refresh disables the button. A query that did not happen leaves the stats and
				// the button untouched.
				callback = delegate(bool didQuery, ETeam targetTeam)
				{
					if (didQuery)
					{
						this.playableEntity.statsManager.IncrementStat(StatsManager.StoreValues.CorruptionDetections, 1);
						this.button.SetButtonState(false, !this.hasUsedThisRound);
					}
				};
			}
			// An invalid target spends nothing: the per-round flag stays false and the button can
			// be clicked again.
			if (this.CanQueryTarget(this.playableEntity.characterInteractableObject.targetedEntity))
			{
				this.usedAbility = true;
				this.hasUsedThisRound = true;
				this.playableEntity.characterInteractableObject.StartQueryPlayer(callback);
			}
		}

		[System.Reflection.Obfuscation(Exclude = false)]
		[Beebyte.Obfuscator.ReplaceLiteralsWithName]
		public void OnDetectCorruptionReset()
		{
			this.playableEntity.characterInteractableObject.EndQueryPlayer();
		}

		[System.Reflection.Obfuscation(Exclude = false)]
		[Beebyte.Obfuscator.ReplaceLiteralsWithName]
		public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
		{
			base.OnDeath(deathReason);
			if (this.button)
			{
				// Detached and hidden at once, since Destroy completes only at the end of the
				// frame.
				this.button.transform.SetParent(null);
				this.button.gameObject.SetActive(false);
				UnityEngine.Object.Destroy(this.button.gameObject);
			}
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

		private bool CanQueryTarget(PlayableEntity target)
		{
			// A target must exist, be alive, be visible to the Inquisitor's ID in its stats and
			// not hold the Saint role, so a Saint can never be queried.
			return target != null && !target.IsDead && target.statsManager.CanSeeID(EPlayerID.BHC_Inquisitor) && !(target.roleController.role is Saint);
		}
	}
}
