/*
 * A map feature whose disable hook is overridden to do nothing.
 */
using UnityEngine;
using Managers.GameManagers;

namespace Handlers.GameHandlers.SpecialBehaviour
{
    public class RoseDoorMapFeature : MapFeature
    {
        public override void OnFeatureDisable()
        {
        }
    }
}
