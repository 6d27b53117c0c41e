using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// An intercom call between two entities: the owner calling and the recipient. The local
    /// player visits one at a time.
    /// </summary>
    public class IntercomMechanic : MonoBehaviour
    {
        /// <summary>The intercom the local player is visiting; null when none.</summary>
        public static IntercomMechanic CurrentlyVisiting { get; private set; }

        public PlayableEntity Owner;
        public PlayableEntity Recipient;

        public void Visit() => CurrentlyVisiting = this;

        public void Leave()
        {
            if (CurrentlyVisiting == this)
                CurrentlyVisiting = null;
        }

        private void OnDisable() => Leave();
    }
}
