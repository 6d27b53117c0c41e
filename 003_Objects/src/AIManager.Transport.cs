using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;

public static partial class AIManager
{
    /// <summary>
    /// Stops the AI's carrying of the target: the target is put down where it stands.
    /// </summary>
    public static void InterruptTransportationTask(PlayableEntity target, AITaskTransportPlayer task)
    {
        if (task == null) return;
        if (target != null && target.CurrentTransporter == task) target.CurrentTransporter = null;
        task.ResetHighlight();
        task.carried = null;
    }
}
