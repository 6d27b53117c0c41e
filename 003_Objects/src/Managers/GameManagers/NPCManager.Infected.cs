using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;

namespace Managers.GameManagers
{
    public partial class NPCManager
    {
        /// <summary>Same as Instance, as the task panels write it.</summary>
        public new static NPCManager instance => Instance;

        /// <summary>The infected players, humans and impostors together.</summary>
        public int numberOfInfectedHumansPlusInfectedImpostors =>
            PlayableEntity.PlayableEntities.Values.Count(p => p != null && p.IsInfected);
    }
}
