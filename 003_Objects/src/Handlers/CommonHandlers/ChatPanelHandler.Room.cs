using Managers;

namespace Handlers.CommonHandlers
{
    /// <summary>
    /// The panel hears the room's chat: it is set up once the room's chat is ready (at once when it
    /// already is), and shows each message received while it is shown (a hidden panel's messages
    /// can't be laid out; OnDestroy lets go of both).
    /// </summary>
    public partial class ChatPanelHandler
    {
        private void Start()
        {
            if (!ChatManager.Instance) return;
            ChatManager.Instance.OnRoomChatSetup += Initialize;
            // A panel of a scene loaded after the room was joined finds the room's chat ready.
            if (ChatManager.Instance.IsChatConnected) Initialize();
        }

        private void OnEnable()
        {
            if (ChatManager.Instance) ChatManager.Instance.OnReceivedController += InstantiateMessage;
        }

        private void OnDisable()
        {
            if (ChatManager.Instance) ChatManager.Instance.OnReceivedController -= InstantiateMessage;
        }
    }
}
