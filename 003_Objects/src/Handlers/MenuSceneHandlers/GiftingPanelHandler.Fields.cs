using System.Collections.Generic;
using UnityEngine;

namespace Handlers.MenuSceneHandlers
{
    public partial class GiftingPanelHandler
    {
        /// <summary>The gifts on offer by name, with their prices in gold.</summary>
        [SerializeField] private KeyValueList<string, long> giftPriceDictionary = new KeyValueList<string, long>();

        /// <summary>The gift bubbles of the scroll view, and their objects for the gamepad grid.</summary>
        private readonly List<GenericBubble> toggleList = new List<GenericBubble>();
        private readonly List<GameObject> directNaviObject = new List<GameObject>();

        private GamepadNavigation gamepadNavigation;
    }
}
