using Handlers.CommonHandlers.UIHandlers;
using UnityEngine.UI;

namespace Handlers.ChatHandlers
{
    public partial class NPCChatPanelHandler
    {
        /// <summary>The interface's containers (the chat's window is one of them).</summary>
        private ContainerManager ContainerManager => GameUIManager.ContainerManager;

        /// <summary>
        /// Fills a system message's placeholders: a nickname result (a result code as the
        /// message) is shown with the key of the nickname result, and a player without a
        /// nickname is named as a newcomer.
        /// </summary>
        private void SwitchPlaceholderDetails(Chat chat, ref string nickname, ref string messageKey)
        {
            switch (chat.message)
            {
                case "SUCCESS":
                case "ERROR_EMPTY":
                case "ERROR_OWNER":
                    messageKey = "CHAT.REQUESTNAMERESULT";
                    break;
            }
            if (string.IsNullOrWhiteSpace(nickname))
                nickname = FormatHandler.GetNoobName(UserDataHandler.UserInfo);
        }

        /// <summary>Lets the player send a nickname again (its form and button back).</summary>
        private void EnableCreateNicknameButton()
        {
            container.SetActive(true);
            nicknameInput.gameObject.SetActive(true);
            SetButtonInteractable(createNicknameButton, true);
        }

        /// <summary>Lets the player send feedback again (its field and button back).</summary>
        private void EnableFeedbackSendButton()
        {
            feedbackInput.gameObject.SetActive(true);
            SetButtonInteractable(feedbackSendButton, true);
        }

        private static void SetButtonInteractable(MainUIButtonHandler handler, bool interactable)
        {
            if (handler == null)
                return;
            handler.gameObject.SetActive(true);
            Button button = handler.GetComponent<Button>();
            if (button != null)
                button.interactable = interactable;
        }
    }
}
