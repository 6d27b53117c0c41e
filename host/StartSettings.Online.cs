using UnityEngine;

namespace Host
{
    public static partial class StartSettings
    {
        /// <summary>Screen 0's Try Online button (centre and size), in the right column under the find-game buttons.</summary>
        public static readonly Rect TryOnlineButton = new Rect(1760, 580, 300, 80);
    }
}
