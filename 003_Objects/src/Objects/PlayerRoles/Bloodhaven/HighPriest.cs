/*
 * Turns collected artifacts into shots. While the role holds a body and is not cooling down, every
 * fourth artifact adds one shot, and the shot count decides whether the aligned interactable and
 * the crate button can be used. Reset zeroes the shots, restores the countdown of four and
 * disables both controls. Start calls it, a "SpentArtifactsOnShot" replication message calls it,
 * and so does a death after the ability was used at round end.
 */
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.PlayerManagers;
using Objects.PlayerRoles.Classic;
using UnityEngine;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.Bloodhaven
{
	[Preserve]
	[RegisterRole(RoleType.BHCHighPriest)]
	public class HighPriest : Duck, ICorruptionRole
	{
		public int shotsRemaining;

		/// <summary>
		/// Counts down from 4 to the next shot. OnArtifactCollected puts it back to 4 as soon as it
		/// reaches 0, so outside that call it holds 1 to 4.
		/// </summary>
		private int numberOfArtifactsToNextShot;

		public override string Name
		{
			get
			{
				return "High Priest";
			}
		}

		public override string SpotlightText
		{
			get
			{
				return "Collect 4 Artifacts to Shoot";
			}
		}

		public override bool HasSpotlightOverride
		{
			get
			{
				return false;
			}
		}

		public override Color Color
		{
			get
			{
				return UnityUtils.RedColor;
			}
		}

		public int NumberOfArtifactsToNextShot
		{
			get
			{
				return this.numberOfArtifactsToNextShot;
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
			this.Reset();
		}

		public override void OnReplication(params string[] replicationData)
		{
			foreach (string text in replicationData)
			{
				if (text == "SpentArtifactsOnShot")
				{
					this.Reset();
				}
			}
		}

		public void Reset()
		{
			this.shotsRemaining = 0;
			this.numberOfArtifactsToNextShot = 4;
			if (this.playableEntity.hasAlignedInteractable)
			{
				this.playableEntity.alignedInteractable.SetCanInteract(false);
			}
			if (this.playableEntity.crate.gameObject.activeInHierarchy)
			{
				this.playableEntity.crate.crateButton.SetButtonState(false, false);
			}
		}

		public void AddShots(int numberOfShots)
		{
			// A call with zero returns before touching any UI, so the interactable and the crate
			// button keep their current state.
			if (numberOfShots == 0)
			{
				return;
			}
			this.shotsRemaining += numberOfShots;
			if (this.playableEntity.hasAlignedInteractable)
			{
				this.playableEntity.alignedInteractable.SetCanInteract(this.playableEntity.CanInteract(null));
			}
			if (this.playableEntity.crate.gameObject.activeInHierarchy)
			{
				// Keeps the crate button's current first flag and sets the second from whether any
				// shots remain.
				this.playableEntity.crate.crateButton.SetButtonState(this.playableEntity.crate.crateButton.canInteract, this.shotsRemaining > 0);
			}
		}

		public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
		{
			base.OnDeath(deathReason);
			// Artifacts are removed before Reset, and Reset then clears the shots and disables the
			// interactable and the crate button.
			if (this.usedAbilityOnRoundEnd)
			{
				this.shotsRemaining = 0;
				this.playableEntity.artifactManager.RemoveAllArtifacts();
				this.Reset();
			}
		}

		public void OnArtifactCollected(int corruptionIncrease)
		{
			// Artifacts collected while no body is held do not count toward a shot and play no
			// effect.
			if (!this.characterModel.isHoldingBody)
			{
				return;
			}
			if (!this.isCoolingDown)
			{
				// Example: from the starting 4, the first three artifacts bring it to 3, 2 and 1,
				// and the effect shows 1, 2 and 3. The fourth brings it to 0, adds a shot and
				// resets it to 4, so the effect shows 0. The check for an existing 0 also grants a
				// shot if the count is already 0.
				if (this.numberOfArtifactsToNextShot == 0 || --this.numberOfArtifactsToNextShot == 0)
				{
					this.AddShots(1);
					this.numberOfArtifactsToNextShot = 4;
				}
				base.PlayHighPriestShotIncrementFX((4 - this.numberOfArtifactsToNextShot).ToString());
			}
		}

		public void OnBecomeCorrupted()
		{
		}

		public void OnCorruptSomeone(PlayableEntity otherPlayer)
		{
		}
	}
}
