using System.Collections.Generic;
using Handlers.GameHandlers;

namespace Managers
{
    /// <summary>
    /// A collectable on the map: the name tag it carries and the system it lies in.
    /// </summary>
    public class Collectable
    {
        public PlayerNameTextRefs Nametag;
        public string Location;
    }

    /// <summary>
    /// The collectables on the map.
    /// </summary>
    public class CollectableManager
    {
        public static CollectableManager Instance { get; } = new CollectableManager();

        public readonly List<Collectable> AllCollectables = new List<Collectable>();
    }
}
