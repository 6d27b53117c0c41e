/*
 * Demon AI that cannot be targeted and pauses exploration as soon as it spawns. Clearing its
 * target plays the suck effect, disables the owner's interactive collider and plays the door-bash
 * sound. It then either clears a stealth bit or makes the demon visible. Contact with a new target
 * records that target on the data and, in official games, forces the target into a ghost.
 */
using Handlers;
using Managers;
using UnityEngine;

public class AIControllerDemon : AIController
{
	public override bool CanBeTargeted
	{
		get
		{
			return false;
		}
	}

	public override void Spawn(AIEntityData _data, Vector2 _spawnPosition, float _speed, bool _canBeSpectate, EAnimatedEffect _despawnEffect, AIEntityPropertiesData _propertiesData, CosmeticsData _cosmetics)
	{
		base.Spawn(_data, _spawnPosition, _speed, _canBeSpectate, _despawnEffect, _propertiesData, _cosmetics);
		base.PauseExploration(true);
	}

	public override void SetTargetId(string _newTargetId)
	{
		base.SetTargetId(_newTargetId);
		bool noTarget = string.IsNullOrEmpty(this.targetId);
		if (noTarget)
		{
			bool isMine = this.pv.photonView.IsMine;
			if (isMine)
			{
				base.InteractiveCollider.enabled = false;
			}
			base.DemonAppear(EAnimatedEffect.DEMONSUCK);
			bool hasKillerStealth = this.pm.HasKillerStealth;
			if (hasKillerStealth)
			{
				this.pm.SetBit(90, false);
			}
			else
			{
				this.VisibleByPlayers(1f, false);
			}
			this.PlayDoorBashSound();
		}
	}

	public override void OnContact(AIEntityData _data, string _targetId)
	{
		base.OnContact(_data, _targetId);
		GooseGoosePlugin.Engine.AI.AIControllerDemon demonData = _data as GooseGoosePlugin.Engine.AI.AIControllerDemon;
		bool isDataMissing = demonData == null;
		if (isDataMissing)
		{
			GameConstants.Error("AIControllerHideAndSeek data is null");
		}
		else
		{
			// Repeated contact with the current target is ignored.
			bool isNewTarget = _data.AI.targetId != _targetId;
			if (isNewTarget)
			{
				_data.AI.targetId = _targetId;
				_data.Contact();
				bool isOfficial = GameConstants.IsOfficial;
				if (isOfficial)
				{
					demonData.Target.TurnIntoForceGhost();
				}
			}
		}
	}
}
