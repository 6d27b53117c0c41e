using UnityEngine;

namespace Handlers.PrefabAttachedHandlers
{
    public partial class UIMapHandler
    {
        /// <summary>The map's UI: the handler's own object.</summary>
        public Transform UI => transform;
    }
}
