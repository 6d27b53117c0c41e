using Managers;

namespace Handlers.CommonHandlers
{
    /// <summary>
    /// The panel hears the room's chat: it is set up once the room's chat is ready, and shows each
    /// message received (OnDestroy lets go of both).
    /// </summary>
    public partial class ChatPanelHandler
    {
        private void Start()
        {
            if (!ChatManager.Instance) return;
            ChatManager.Instance.OnRoomChatSetup += Initialize;
            ChatManager.Instance.OnReceivedController += InstantiateMessage;
        }
    }
}
