using System.Collections.Generic;

namespace Handlers
{
    public partial class ExternalData
    {
        /// <summary>The names (keys of offers) of the offers switched on for the player.</summary>
        public List<string> activatedOffers = new List<string>();
    }
}
