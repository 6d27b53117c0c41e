using System.Collections.Generic;
using Assets.Scripts.Objects;

namespace Handlers
{
    /// <summary>
    /// The store's data as the backend hands it to the menus: its offers by name.
    /// </summary>
    public partial class ExternalData
    {
        public Dictionary<string, PlayerOffers> offers = new Dictionary<string, PlayerOffers>();
    }
}
