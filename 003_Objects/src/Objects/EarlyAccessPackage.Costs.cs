using System.Collections.Generic;

namespace Objects
{
    public partial class EarlyAccessPackage
    {
        /// <summary>A price of the package.</summary>
        public class Cost
        {
            public string currency;
            public long amount;
        }

        /// <summary>The package's prices (the first is the one shown).</summary>
        public List<Cost> costs = new List<Cost>();

        /// <summary>The id of the offer shown for the package.</summary>
        public string displayId;
    }
}
