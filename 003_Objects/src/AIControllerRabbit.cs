/*
 * Rabbit AI that cannot be targeted and shows a UI icon on spawn. When a player or AI that passes
 * its side and height tests enters its trigger, it picks a random rabbit booster and applies it as
 * a dark aura to the entity that entered. It then drops an interactive slinger weapon under its
 * key and despawns as dead.
 */
using System;
using GooseGoosePlugin.Engine.AI;
using Handlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Photon.Pun;
using UnityEngine;

public class AIControllerRabbit : AIController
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
		base.SetUIIcon(false, true, false, false, false);
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		// Only objects tagged Player or AI react.
		bool isIgnored = !other.gameObject.CompareTag("Player") && !other.gameObject.CompareTag("AI");
		if (!isIgnored)
		{
			Vector3 position = base.transform.position;
			Vector3 otherPosition = other.transform.position;
			// Passes when (rabbit x minus other x greater than 0) equals IsRight; with IsRight
			// true, the other must lie to the rabbit's left.
			bool isFacingOther = position.x - otherPosition.x > 0f == base.IsRight;
			if (isFacingOther)
			{
				// Passes when the other is at most 0.32 above the rabbit, and at any distance
				// below it. Example: rabbit y 1 and other y 1.3 give 0.3, accepted; other y 1.4
				// gives 0.4, rejected.
				bool isCloseVertically = -(position.y - otherPosition.y) <= 0.32f;
				if (isCloseVertically)
				{
					// A random entry of the level's rabbitBooster array, passed through
					// BoosterHelper.ReferentialRef, picks the booster.
					EBoosters booster = (EBoosters)BoosterHelper.ReferentialRef(StaticInstanceHandler<LevelManager>.Instance.rabbitBooster[UnityEngine.Random.Range(0, StaticInstanceHandler<LevelManager>.Instance.rabbitBooster.Length)]);
					bool isPlayer = other.CompareTag("Player");
					// Players get the aura with value 1, fire the booster event and change the
					// score; AI entities get the aura with value 1000.
					if (isPlayer)
					{
						PlayerController component = other.GetComponent<PlayerController>();
						bool hasPlayerController = component != null;
						if (hasPlayerController)
						{
							component.Boosters.ChangeDarkAura(booster, 1f);
						}
						this.interactiveAI.HandleAction();
						StaticInstanceHandler<BoosterTriggersManager>.Instance.TriggerBoosterEvent(booster, null);
						Managers.InstanceManager.GameSessionManager.SubScore(ScoreMode.OTHER, -30, 0);
					}
					else
					{
						AIController otherController = AIController.GetAIController(other.GetComponent<PlayableEntity>().Key);
						bool hasOtherController = otherController != null;
						if (hasOtherController)
						{
							otherController.ActivateDarkAura(booster, 1000f, null, -1);
							this.interactiveAI.HandleAction();
						}
					}
					WeaponData weaponByTypeAndVariant = InstanceManager.WeaponsManager.GetWeaponByTypeAndVariant(EWeapons.SLINGER, 4);
					WeaponObjectController weaponObjectController = WeaponsManager.InstantiateNewWeaponObjectController(EWeapons.SLINGER, weaponByTypeAndVariant.weaponsPrefabPath + weaponByTypeAndVariant.weaponPrefabNamePlaced + weaponByTypeAndVariant.versionID, weaponByTypeAndVariant.versionID, base.Key, PhotonNetwork.LocalPlayer.ActorNumber, null, ZonesHandler.DefaultZone, false);
					weaponObjectController.SetInteractionActivation(false);
					// In the DotAccessible state, the map force-field animator plays Death and the
					// interactive collider is locked before the weapon's collider and interaction
					// are enabled.
					bool isDotAccessible = this.currentForceFieldState == ForceFieldState.DotAccessible;
					if (isDotAccessible)
					{
						Animator forceFieldAnimatorByKey = StaticInstanceHandler<GameMapController>.Instance.GetForceFieldAnimatorByKey(base.Key);
						bool hasForceFieldAnimator = forceFieldAnimatorByKey != null;
						if (hasForceFieldAnimator)
						{
							forceFieldAnimatorByKey.SetTrigger("Death");
						}
						this.LockInteractiveCollider(true);
					}
					weaponObjectController.InteractiveCollider.enabled = true;
					weaponObjectController.SetInteractionActivation(true);
					// DEAD makes the base Despawn both unregister the rabbit and rebuild the paths
					// of its room.
					this.Despawn(EAIStopReason.DEAD, true);
				}
			}
		}
	}
}
