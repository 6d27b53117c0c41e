using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;

namespace Handlers.GameHandlers
{
    public partial class PlayerHandler
    {
        /// <summary>The match's players (their controllers).</summary>
        public List<PlayableEntity> GetAllPlayers() =>
            PlayerController.PlayerControllers.Values.Where(p => p != null).Cast<PlayableEntity>().ToList();

        /// <summary>The first player of the number; null when none has it.</summary>
        public PlayableEntity GetFirstPlayerWithId(int id) => GetAllPlayers().FirstOrDefault(p => p.GetIdNumber == id);
    }
}
