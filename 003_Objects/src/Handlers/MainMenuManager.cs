using UnityEngine;

namespace Handlers
{
    /// <summary>
    /// The main menu: how the player is present in it (alone, or in a party with friends).
    /// </summary>
    public partial class MainMenuManager : MonoBehaviour
    {
        public enum PresenceType
        {
            SOLO,
            PARTY
        }

        public PresenceType presenceType = PresenceType.SOLO;
    }
}
