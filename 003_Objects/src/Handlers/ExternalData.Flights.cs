using System.Collections.Generic;

namespace Handlers
{
    public partial class ExternalData
    {
        /// <summary>The store's flight passes, first the current one.</summary>
        public List<PeacockSOInfo> flightpasses = new List<PeacockSOInfo>();
    }
}
