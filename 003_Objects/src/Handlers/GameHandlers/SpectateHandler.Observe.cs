using Handlers.GameHandlers.PlayerHandlers;
using Managers;

namespace Handlers.GameHandlers;

/// <summary>The spectator's view as the meeting's vote cards read it: the handler of the scene and the player watched.</summary>
public partial class SpectateHandler
{
    private static SpectateHandler instance;

    /// <summary>The handler of the scene (null when there is none).</summary>
    public static SpectateHandler Instance => instance != null ? instance : instance = FindObjectOfType<SpectateHandler>();

    /// <summary>The player being watched (null when none is).</summary>
    public PlayerEntityHP ObserveTarget =>
        current.controller != null && current.controller.GetEntity() is PlayableEntity entity && entity != null
            ? PlayerEntityHP.Of(entity)
            : null;
}
