using Objects;
using UnityEngine;

namespace Managers
{
    public partial class MainManager
    {
        /// <summary>
        /// How a sign-in or start-up request of the main manager ended.
        /// </summary>
        public enum RequestState
        {
            SUCCESS,
            COOLDOWN,
            WAIT_FOR_GOOGLE,
            ERROR_INVALID_SIGNIN,
            PLAYER_NOT_USING_SERVER_GAG
        }

        /// <summary>
        /// The local player's shared properties, made once the start-up has signed in.
        /// </summary>
        internal PlayerCustomProperties customData;

        /// <summary>
        /// Whether the mail daemon's menu is shown at the end of the start-up.
        /// </summary>
        public bool isMDaemonEnabled;

        /// <summary>
        /// The VIP data's object, removed with the other managers when leaving.
        /// </summary>
        [SerializeField]
        private Component vip4DData;

        /// <summary>
        /// The menu's rainbow flag, shown or hidden.
        /// </summary>
        [SerializeField]
        private GameObject rainbowFlag;

        private void HandleRainbowFlag(bool show)
        {
            if (rainbowFlag != null) rainbowFlag.SetActive(show);
        }

        /// <summary>
        /// A room's number holds its map and mode in its last four digits.
        /// </summary>
        private static int GetMapModeIntFromDecimal(int roomNumber) => roomNumber % 10000;
    }
}
