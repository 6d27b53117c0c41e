using UnityEngine;

namespace Handlers.PrefabAttachedHandlers
{
    public partial class BloodhavenUIMapHandler
    {
        /// <summary>The local player's marker: it follows the body it is put under.</summary>
        public GameObject miniMapPlayerObject;
    }
}
