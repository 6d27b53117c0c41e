using Handlers.GameHandlers.PlayerHandlers;

namespace Prefabs.UI.Task_Panels.Common;

public abstract partial class TaskPanel
{
    private EntityReference localPlayerRef;

    /// <summary>The player the panel works for: the one set, else the local player (none when there is none).</summary>
    protected EntityReference LocalPlayerRef
    {
        get => localPlayerRef ?? (PlayableEntity.Instance != null ? new EntityReference(PlayableEntity.Instance) : null);
        set => localPlayerRef = value;
    }
}
