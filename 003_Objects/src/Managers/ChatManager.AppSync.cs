using System;
using Photon.Chat;

namespace Managers
{
    public partial class ChatManager
    {
        /// <summary>Called with the chat client's state each time it changes.</summary>
        public Action<ChatState> OnStateChanged;
    }
}
