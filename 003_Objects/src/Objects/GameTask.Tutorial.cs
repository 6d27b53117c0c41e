namespace Objects
{
    public partial class GameTask
    {
        /// <summary>Whether the player may use the task now.</summary>
        public bool interactable = true;

        /// <summary>The task's panel flow UI, once opened.</summary>
        public Managers.GameManagers.TaskUI taskUI;
    }
}
