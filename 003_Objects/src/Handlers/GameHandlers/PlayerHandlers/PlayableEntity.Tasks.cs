using System.Linq;
using Handlers.GameHandlers.TaskHandlers;
using Objects;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public abstract partial class PlayableEntity
    {
        public bool IsLocalPlayer => IsLocal;

        /// <summary>The id of the character the player plays: its user id.</summary>
        public string PlayerIsParticularCharacterId => UserID;

        /// <summary>The player's tasks are now these.</summary>
        public void UpdateTasks(GameTask[] tasks)
        {
            var component = GetComponent<EntityTaskComponent>();
            if (component != null)
                component.tasks = tasks.ToList();
        }
    }
}
