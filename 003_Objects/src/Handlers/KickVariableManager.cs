using System.Collections.Generic;

namespace Handlers
{
    /// <summary>
    /// Values the backend sets to steer clients: the device-info level, and the versions whose
    /// hotfix number version checks ignore. The data handler holds one.
    /// </summary>
    public class KickVariableManager
    {
        public int Stra;
        public List<string> hotfixesIgnoreContext = new();

        /// <summary>
        /// The values in force, which are this manager's own.
        /// </summary>
        public KickVariableManager I => this;
    }
}
