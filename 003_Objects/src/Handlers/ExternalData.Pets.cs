using System.Collections.Generic;
using ClawMachine;

namespace Handlers
{
    public partial class ExternalData
    {
        /// <summary>The store's pets of the week, first the current one.</summary>
        public List<PetOfTheWeek> petOfTheWeek = new List<PetOfTheWeek>();
    }
}
