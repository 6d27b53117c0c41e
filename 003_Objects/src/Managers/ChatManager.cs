using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The game chat; the main manager keeps and removes it.
    /// </summary>
    public partial class ChatManager : MonoBehaviour
    {
        /// <summary>
        /// How a chat message's translation went, which its toast shows.
        /// </summary>
        public enum ChatTranslationType
        {
            Success,
            Error,
            SystemMessage
        }
    }
}
