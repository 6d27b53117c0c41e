using System.Collections.Generic;

namespace Managers
{
    public partial class PlayerManager
    {
        private readonly Dictionary<int, bool> adminActors = new Dictionary<int, bool>();

        /// <summary>Records whether the room's player of the actor number is a verified admin.</summary>
        public void SetPlayerAdmin(int actorNumber, bool isAdmin) => adminActors[actorNumber] = isAdmin;

        public bool IsPlayerAdmin(int actorNumber) => adminActors.TryGetValue(actorNumber, out bool isAdmin) && isAdmin;
    }
}
