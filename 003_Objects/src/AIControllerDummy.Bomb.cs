using Handlers.GameHandlers.PlayerHandlers;
using Objects.PlayerRoles;
using UnityEngine;

public partial class AIControllerDummy
{
    /// <summary>The role of the entity the dummy is after (its target id's holder).</summary>
    public GGDRole target => PlayableEntity.TryGetEntity(targetId, out PlayableEntity entity) ? entity.PlayerRole : null;

    public bool IsContemplating { get; private set; }

    /// <summary>Moves the dummy to the position (callers step it there frame by frame).</summary>
    public void StartMoveToPosition(Vector3 position)
    {
        IsContemplating = false;
        SetPosition(position);
    }

    /// <summary>The dummy stops where it is and waits.</summary>
    public void StartContemplating()
    {
        IsContemplating = true;
        currentTargetPositions = null;
        if (Rigidbody != null) Rigidbody.velocity = Vector2.zero;
    }
}
