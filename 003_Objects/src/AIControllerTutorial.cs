/*
 * Sets up an AI controller that stays out of the playable list. It spawns exactly as the base
 * controller does, and its Despawn override does nothing, so despawn requests never remove its
 * entity.
 */
using GooseGoosePlugin.Engine.AI;
using UnityEngine;

public partial class AIControllerTutorial : AIController
{
    protected override bool AddEntityToPlayableList => false;

    public override void Spawn(
        AIEntityData             _data,
        Vector2                  _spawnPosition,
        float                    _speed,
        bool                     _canBeSpectate,
        EAnimatedEffect          _despawnEffect,
        AIEntityPropertiesData   _propertiesData,
        CosmeticsData            _cosmetics
    )
    {
        // Every argument is passed through unchanged, so spawning behaves exactly as in
        // AIController.
        base.Spawn(_data, _spawnPosition, _speed, _canBeSpectate, _despawnEffect,_propertiesData, _cosmetics);
    }

    public override void Despawn( EAIStopReason _stopReason, bool _stopEffect )
    {
        // Despawn shouldnt do anything, cause we do not want to disspawn to entity !
    }
}
