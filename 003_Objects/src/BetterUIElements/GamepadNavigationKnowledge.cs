using UnityEngine;

namespace BetterUIElements
{
    /// <summary>Where the gamepad's navigation of a part of the UI is decided.</summary>
    public static class GamepadNavigationKnowledge
    {
        /// <summary>
        /// The nearest object at or above the one given that holds controller prompts (its gateway);
        /// the top of its hierarchy when none does.
        /// </summary>
        public static Transform GetGamepadNavigationGatewayInHierarchy(Transform from)
        {
            for (Transform t = from; t != null; t = t.parent)
            {
                if (t.GetComponent<UIPlayerControllerUIHandler>() != null)
                    return t;
            }
            return from != null ? from.root : null;
        }
    }
}
