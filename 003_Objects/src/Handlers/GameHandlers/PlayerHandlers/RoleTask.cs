namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The kinds of task a role hands its player.
    /// </summary>
    public enum TaskType
    {
        Custom,
        VentInteractable,
        FindTarget,
        TASK_TYPE_BATTERY,
        TASK_TYPE_GARBAGE_CHUTE
    }

    /// <summary>
    /// A task a role hands its player, by type and id.
    /// </summary>
    public class RoleTask
    {
        private static int nextId;

        public RoleTask(TaskType type)
        {
            Type = type;
            Id = ++nextId;
        }

        public TaskType Type { get; }
        public int Id { get; }
        public bool Completed { get; private set; }

        public void Complete() => Completed = true;
    }

    /// <summary>
    /// The dueling dodo's task: find the target.
    /// </summary>
    public class FindTargetTask : RoleTask
    {
        public FindTargetTask() : base(TaskType.FindTarget) { }
    }
}
