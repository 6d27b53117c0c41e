using Handlers.GameHandlers.PlayerHandlers;

namespace Objects.PlayerRoles.Classic
{
    public partial class Engineer
    {
        /// <summary>Takes the engineer's vent tasks away (the vents no longer interact with it).</summary>
        private void DisableVentInteractables()
        {
            ventInteractableSet = false;
            tasks.RemoveAll(t => t.Type == TaskType.VentInteractable);
        }
    }
}
