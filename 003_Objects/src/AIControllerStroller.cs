using GooseGoosePlugin.Engine.AI;
using UnityEngine;

/// <summary>
/// Tutorial figure that stays out of the playable list and ignores every despawn request.
/// </summary>
public class AIControllerStroller : AIController
{
    protected override bool AddEntityToPlayableList => false;

    public override void Despawn( EAIStopReason _stopReason, bool _stopEffect )
    {
        // Despawn shouldnt do anything, because we do not want to disspawn this entity in tutorial !
    }
}
