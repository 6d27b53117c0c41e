using UnityEngine;
using Managers.GameManagers;
using Handlers.Audio;

namespace Handlers.GameHandlers.SpecialBehaviour
{
    public class RoseDoorMapFeature : MapFeature
    {
        /// <summary>
        /// Nothing to tear down when disabled.
        /// </summary>
        public override void OnFeatureDisable()
        {
        }
    }
}
