namespace Managers.GameManagers
{
    public partial class GameManager
    {
        /// <summary>The level's interactable items.</summary>
        public InteractableEntityManager interactableEntityManager { get; } = new InteractableEntityManager();
    }
}
