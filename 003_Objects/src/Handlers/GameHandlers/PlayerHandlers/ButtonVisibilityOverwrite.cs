using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// Set on a button part (a tutorial arrow) to say whether it may be shown at all.
    /// </summary>
    public class ButtonVisibilityOverwrite : MonoBehaviour
    {
        public bool visible = true;

        public bool ShouldBeVisible() => visible;
    }
}
