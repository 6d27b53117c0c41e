using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

/// <summary>Spawns the players of the tutorial and the sandbox, and finds the entities playing a role.</summary>
public class SpawnHandler_TutorialOrSandbox : MonoBehaviour
{
    /// <summary>
    /// The entity with a role at that place among the others (the local one counted with
    /// includeLocal); -1 picks one at random; null when there is none.
    /// </summary>
    public PlayableEntity FindActiveRoleWithIndex(bool includeLocal, int index)
    {
        PlayableEntity[] withRole = Managers.Sandbox.AllPlayableEntities
            .Where(p => p.PlayerRole != null && (includeLocal || !p.IsLocal)).ToArray();
        if (withRole.Length == 0)
            return null;
        if (index < 0)
            index = Random.Range(0, withRole.Length);
        return index < withRole.Length ? withRole[index] : null;
    }
}
