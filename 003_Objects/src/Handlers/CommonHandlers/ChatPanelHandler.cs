/*
 * Runs a chat panel that turns incoming chat into message rows and toasts, and sends typed text
 * through ChatManager behind a spam throttle. The same panel switches between the chat container
 * and profile, report and block containers. Initialize loads the auto-block list, input actions
 * and the recording bar, and Update polls Enter and Escape, typing-idle timing, the click window
 * and the spam counter each frame. SetSendButtonInteractable keeps the send button, send icon,
 * record icon and sibling toggles in step with the input text. Opening and closing go through
 * SceneHandler and the panel animator, and raise the opened and closed events when the scene index
 * is not 2. In gamepad mode the buttons lose their navigation, and right-stick steps become a
 * scroll position scaled by the message count.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using GameAnalyticsSDK;
using Handlers.GameHandlers.PlayerHandlers;
using Assets.CoreScripts;
using Managers;
using Managers.GameManagers;
using Newtonsoft.Json;
using Objects;
using Photon.Pun;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Handlers.CommonHandlers
{
    public partial class ChatPanelHandler : MonoBehaviour
    {
        [Separator("Prefabs")]
        [SerializeField] private GameObject messagePrefab;
        /// <summary>
        /// Used for every user message that does not get the local layout, whether it comes from
        /// another player or from the local player with a zero match position.
        /// </summary>
        [SerializeField] private GameObject messageFlippedPrefab;
        [SerializeField] private GameObject systemMessagePrefab;
        [SerializeField] private GameObject systemErrorMessagePrefab;
        /// <summary>
        /// One instance is spawned under this panel for each incoming message not sent by the local
        /// player, and it lives until the chat window is open.
        /// </summary>
        [SerializeField] private GameObject messageToastPrefab;

        [Separator("Header")]
        [SerializeField] private TMP_Text roomHostText;
        [SerializeField] private TMP_Text numOfPlayersText;

        [Separator("Panels")]
        [SerializeField] private bool isMeetingPanel;
        [SerializeField] private Animator panelAnimator;
        [SerializeField] private CanvasGroup panelCanvasGroup;
        [SerializeField] private GameObject containerBlocker;
        /// <summary>
        /// SetPanelActive shows at most the element whose index matches and hides all others; null
        /// slots are skipped.
        /// </summary>
        [SerializeField] private GameObject[] containers;
        /// <summary>
        /// At panel index 4 these and noButtons are enabled only when RecordingSystem's current
        /// record has user data with an entry for ReportAction.userId.
        /// </summary>
        [SerializeField] private MainUIButtonHandler[] yesButtons;
        [SerializeField] private MainUIButtonHandler[] noButtons;
        [SerializeField] private TMP_Text playerText;
        [SerializeField] private GameObject reportRow;
        [SerializeField] private TMP_Text reportText;
        [SerializeField] private GameObject blockRow;
        [SerializeField] private TMP_Text blockText;
        [SerializeField] private Image hat;
        [SerializeField] private Image eyes;
        [SerializeField] private Image clothes;
        [SerializeField] private Image icon;
        [SerializeField] private TMP_Text playerName;
        /// <summary>
        /// SetupChatNavigation reads the first two ModularUIButtonHandlers under this transform, so
        /// it must hold at least two; OnDestroy clears the reference.
        /// </summary>
        public Transform readyButtonChatHolder;
        /// <summary>
        /// Last non-negative index passed to SetPanelActive. FocusInputField acts only at 0, and
        /// ReportPlayer steps from 3 to 4 and submits at 4.
        /// </summary>
        private int currentPanel;
        /// <summary>
        /// Cleared by every non-negative SetPanelActive call and set by SetPlayer; BlockUID does
        /// nothing while it is null.
        /// </summary>
        private PlayableEntityInfo currentPlayer;

        [Separator("Messaging")]
        [SerializeField] private Transform messagesHolder;
        [SerializeField] private ModularUIButtonHandler sendButton;
        [SerializeField] private Image sendMessageImage;
        [SerializeField] private GameObject sendMessageIcon;
        [SerializeField] private GameObject recordMessageIcon;
        [SerializeField] private TMP_InputField messageToSend;
        [SerializeField] private TMP_Text placeholderText;
        [SerializeField] private RectTransform bottomRow;
        [SerializeField] private Color messageFocusColor;
        [SerializeField] private Image recordingBar;

        [Separator("Gamepad")]
        [SerializeField] private GamepadNavHelper gamepadNavHelper;
        [SerializeField] private ScrollRect chatScrollRect;
        [SerializeField] private Image messageToSendHighlight;
        [HideInInspector] private InputAction useAction;
        [HideInInspector] private InputAction rStickAction;
        /// <summary>
        /// Right-stick scroll step, kept between 0 and ChatManager's message count, and divided by
        /// that count to give the scroll position.
        /// </summary>
        [HideInInspector] private int currentValue = 0;
        /// <summary>
        /// Seconds that must pass after one stick step before the next one counts.
        /// </summary>
        [HideInInspector] private float navCooldown = .2f;
        [HideInInspector] private float navTimer = 0;
        [HideInInspector] private bool inCooldown = false;
        [HideInInspector] private float minNavValue = .5f;

        public Image MessageToSendHighlight => messageToSendHighlight;
        [Separator("Typing")]
        // Typing delta
        public bool isTyping;
        public float currentTypingDelta;
        public float typingDelta;
        public int chatLength;

        /// <summary>
        /// Grows by 1.25 per sent message and is drained by Update, so its value tracks recent send
        /// rate.
        /// </summary>
        private float spamCounter;
        private bool spamBlock;
        /// <summary>
        /// While true, FocusInputField leaves the input untouched.
        /// </summary>
        private bool disruptive;
        /// <summary>
        /// Filled in Initialize from a JSON array of UID strings; messages from any UID in it are
        /// dropped, and BlockUID adds or removes entries at run time.
        /// </summary>
        private List<string> blockedUsers;

        /// <summary>
        /// SendChatMessage replaces each key with its value, in enumeration order, in any message
        /// that is not a "/" command.
        /// </summary>
        public Dictionary<string, string> replacementDictionary = new Dictionary<string, string>
        { };

        /// <summary>
        /// While true, SendChatMessage returns at once; Update clears it 0.3 seconds after
        /// SetMouseClicked, but only on frames where the input is unfocused or the panel is closed.
        /// </summary>
        private ObscuredBool mouseClicked;
        private ObscuredFloat mouseClickTimer;
        private bool isRecording;
        /// <summary>
        /// Toasts still on screen; RefreshChatToastHolder, RemoveChatToast and ClearAllChatToasts
        /// remove them, and the spam handler in Update scans it for the local client's toast.
        /// </summary>
        private List<ChatToastHandler> chatToastHandlers;

        #region EVENTS - ACTIONS
        /// <summary>
        /// The add accessor removes the handler before adding it, so subscribing the same handler
        /// twice still leaves a single call per raise.
        /// </summary>
        public event Action OnChatPanelOpened
        {
            add
            {
                onChatPanelOpened -= value;
                onChatPanelOpened += value;
            }
            remove { onChatPanelOpened -= value; }
        }
        private Action onChatPanelOpened;

        /// <summary>
        /// Same de-duplicating subscription as OnChatPanelOpened.
        /// </summary>
        public event Action OnChatPanelClosed
        {
            add
            {
                onChatPanelClosed -= value;
                onChatPanelClosed += value;
            }
            remove { onChatPanelClosed -= value; }
        }
        private Action onChatPanelClosed;
        #endregion

        public bool CanCloseChatPanel
        {
            get { return canCloseChatPanel; }
            set { canCloseChatPanel = value; }
        }
        private bool canCloseChatPanel;


        /// <summary>
        /// Starts the 0.3-second window in which sends are ignored, restarting it if one is already
        /// running.
        /// </summary>
        private void SetMouseClicked()
        {
            mouseClicked = true;
            mouseClickTimer = 0;
        }


        /// <summary>
        /// Must run before messages arrive or Update reaches the spam branch, since blockedUsers
        /// and chatToastHandlers are only created here. It also hides the recording bar at zero
        /// fill before passing it to the sound bank as the waveform display.
        /// </summary>
        public void Initialize()
        {
            MainMenuUIHandler.gamepadModeToggles += SetupGamepadNavigation;
            useAction = UIManager.Input.actions.FindAction("Use");
            rStickAction = UIManager.Input.actions.FindAction("RStick");

            TextAsset asset = Resources.Load<TextAsset>("Text/BlockedUsers");

            // The resource must hold a JSON array of strings; each entry is compared against a
            // sender's UID in InstantiateMessage.
            blockedUsers = JsonConvert.DeserializeObject<List<string>>(asset.text);
            chatToastHandlers = new List<ChatToastHandler>();

            recordingBar.fillAmount = 0;
            recordingBar.enabled = false;

            SoundManager.bank.SetWaveformBarHandler(recordingBar);
            NetworkManager.Instance.OnConnectedToRoom += SelectSendButton;
        }

        /// <summary>
        /// Detaches this panel from every event it may be registered with, checking each singleton
        /// first because it may already be gone during teardown.
        /// </summary>
        private void OnDestroy()
        {
            readyButtonChatHolder = null;
            if (SceneHandler.Instance())
            {
                // Removes the panel's own combined opened and closed delegates from SceneHandler's
                // chatbox events, matching them as they stand now.
                SceneHandler.Instance().OnChatboxOpened -= onChatPanelOpened;
                SceneHandler.Instance().OnChatboxClosed -= onChatPanelClosed;
            }
            if (NetworkManager.Instance)
            {
                NetworkManager.Instance.OnConnectedToRoom -= SelectSendButton;
            }
            if (ChatManager.Instance)
            {
                ChatManager.Instance.OnReceivedController -= InstantiateMessage;
            }
            if (ChatManager.Instance)
            {
                ChatManager.Instance.OnRoomChatSetup -= Initialize;
            }
            if (SoundManager.bank)
            {
                SoundManager.bank.RemoveWaveformEvent();
            }
            if (MainMenuUIHandler.gamepadModeToggles != null) MainMenuUIHandler.gamepadModeToggles -= SetupGamepadNavigation;
        }

        private void Update()
        {
            // The spam counter drains by one per second.
            if (spamCounter > 0) spamCounter = Mathf.Max(0, spamCounter - Time.deltaTime);

            // The stick is polled every frame in gamepad mode, which also advances its cooldown
            // timer.
            if (UIManager.InGamepadMode && rStickAction != null) RStickMoved();

            // Check if chat is open
            if (IsInputFieldFocused() && IsPanelOpened())
            {
                if (Input.GetKeyDown(KeyCode.Return) ||
                    Input.GetKeyDown(KeyCode.KeypadEnter))
                {
                    SendChatMessage();
                }
                else if (Input.GetKeyDown(KeyCode.Escape))
                {
                    // Escape closes the chatbox outside scene index 2 and never while a scene is
                    // loading.
                    if (SceneHandler.Instance().GetCurrentSceneIndex() != 2)
                    {
                        if (!SceneHandler.Instance().IsSceneLoading())
                            SceneHandler.Instance().CloseChatbox();
                    }
                }

                // Typing delta
                if (isTyping)
                {
                    currentTypingDelta += Time.deltaTime;

                    if (currentTypingDelta >= typingDelta)
                    {
                        currentTypingDelta = 0;
                        isTyping = false;
                        UIManager.Instance.UpdateAFK(false);
                    }
                }
                else
                {
                    currentTypingDelta = 0;
                    isTyping = false;
                }
            }
            else
            {
                // The click window only counts down on frames that take this branch.
                if (mouseClicked != false)
                {
                    mouseClickTimer += Time.deltaTime;

                    if (mouseClickTimer > 0.3f) mouseClicked = false;
                }

                // Each sent message adds 1.25 to spamCounter. Four quick sends reach 5 (4 × 1.25)
                // and trigger the block below. This check runs only while the input field is not
                // focused or the panel is closed. The counter drains over time and is reset in the
                // else branch.
                if (spamCounter < 5)
                {
                    if (spamCounter > 3) spamBlock = false;
                }
                else
                {
                    // At the threshold the draft is cleared, and a toast with the local client's
                    // UID is timed out if one is listed; when several match, the last one wins.
                    // ChatManager is then told, and the counter starts again from zero.
                    messageToSend.text = "";
                    ChatToastHandler chatToastHandler = null;
                    foreach (ChatToastHandler toast in chatToastHandlers)
                    {
                        if (toast == null) continue;
                        if (toast.GetUID == NetworkManager.LocalClient.UID) chatToastHandler = toast;
                    }

                    if (chatToastHandler != null) chatToastHandler.HandleTimeout();

                    ChatManager.Instance.OnSpamDetected();

                    spamBlock = false;
                    spamCounter = 0;
                }
            }
        }

        /// <summary>
        /// Drops messages from auto-blocked UIDs, raises a toast for anything the local player did
        /// not send, then builds either a system row or a user row in messagesHolder. A user row is
        /// styled by ownership, ghost state and spectator state, and is named from the disguise or
        /// bot name. When the chat window is closed, ChatManager's new-message flag is raised.
        /// </summary>
        private void InstantiateMessage(PlayableEntity sender, string message, bool isGhost, bool isSpectator, ChatManager.ChatTranslationType translationType)
        {
            // The local player counts as sender only when a sender exists and its PlayerUID equals
            // Photon's local UserId.
            bool sentByMe = sender != null && PhotonNetwork.LocalPlayer.IsLocal &&
                            PhotonNetwork.LocalPlayer.UserId == sender.PlayerUID;

            // Text and background colours follow PhotonView ownership rather than sentByMe: amber
            // on a dark warm background for this client's view, green on a dark neutral one
            // otherwise.
            var colour = sender != null && sender.photonView.IsMine
                ? new Color32(0xFF, 0xBF, 0x00, 0xFF)
                : new Color32(0x53, 0xFF, 0x53, 0xFF);

            var bg = sender != null && sender.photonView.IsMine
                ? new Color32(0x18, 0x16, 0x08, 0xFF)
                : new Color32(0x16, 0x18, 0x16, 0xFF);


            // CHECK IF USER IS AUTO BLOCKED

            foreach (string uid in blockedUsers)
            {
                if (sender != null && sender.GetUID == uid)
                {
                    return;
                }
            }

            // A null sender still produces a toast, filed under the UID "SYSTEM".
            if (!sentByMe)
            {
                AddChatToast(sender != null ? sender.GetUID : "SYSTEM", message, translationType);
            }

            if (messagesHolder != null)
            {
                // A null sender, the name "System" or the UID "SYSTEM" sends the text through the
                // system-message prefab instead of a user row.
                if (sender == null ||
                    sender.GetNameFromUID == "System" ||
                    sender.GetUID == "SYSTEM")
                {
                    InstantiateSystemMessage(message);
                }
                else
                {
                    GameObject newMessageObj;

                    string idValue;
                    // The unflipped layout needs all three: sent by this client, a
                    // PlayerController, and a match position other than Vector3.zero. The id value
                    // passed to SetText differs with the layout.
                    if (sentByMe && sender is PlayerController playerHandler && !playerHandler.GetCurrentMatchPosition().Equals(Vector3.zero))
                    {
                        newMessageObj = Instantiate(messagePrefab, messagesHolder);
                        idValue = "id";
                    }
                    else // if it is from another player
                    {
                        newMessageObj = Instantiate(messageFlippedPrefab, messagesHolder);
                        idValue = "r_id";
                    }
                    UserMessageHandler msgHandler = newMessageObj.GetComponentInChildren<UserMessageHandler>();

                    // For ghosts the name colour and background tint depend on the sender's colour
                    // code. For example, "FF0400" gives a red name and zeroes the background's
                    // blue and green. Unmatched codes keep the ownership colours.
                    if (isGhost)
                    {
                        string senderColour = sender.GetSenderColour();
                        if (senderColour == "FF0400")
                        {
                            colour = Color.red;
                            bg.b = 0x00;
                            bg.g = 0x00;
                        }
                        else if (senderColour == "008AFF")
                        {
                            colour = new Color32(0x00, 0xE3, 0xFF, 0xFF);
                            bg.b = 0x00;
                            bg.r = 0x00;
                        }
                        else if (senderColour == "BD00FF")
                        {
                            colour = new Color32(0xE8, 0x00, 0xFF, 0xFF);
                            bg.g = 0x00;
                        }

                        // Spectator ghosts override the tint with a light grey name and a black
                        // background at 0.313 alpha.
                        if (isSpectator)
                        {
                            colour = new Color32(0xE6, 0xE6, 0xE6, 0xFF);
                            Color newBg = Color.black;
                            newBg.a = .313f;
                            msgHandler.SetBackgroundImage(newBg);
                        }
                        else
                        {
                            msgHandler.SetBackgroundImage(bg);
                        }
                    }
                    else
                    {
                        msgHandler.SetBackgroundImage(bg);
                    }

                    msgHandler.SetNameText(sender.DisplayName, isGhost);
                    msgHandler.SetNameColour(colour, isGhost);

                    // Message
                    string displayedSenderName = sender.isSussyBaka ? ((PlayerController)sender).GetSussyDisplayName : sender.DisplayName;
                    if (sender.botInfo)
                    {
                        displayedSenderName = sender.botInfo.settings.displayName;
                    }

                    // Any exception from finding or filling the MessageHandler is swallowed, so
                    // the row may stay empty but the new-message flag below is still set.
                    try
                    {
                        MessageHandler messageHandler = newMessageObj.GetComponentInChildren<MessageHandler>();
                        messageHandler.SetText(message, isGhost, displayedSenderName, idValue, ""); // Set Message Content
                    }
                    catch (Exception e)
                    {

                    }
                }

                // Also reached for system messages, so they too raise ChatManager's new-message
                // flag while the window is closed.
                if (!ChatWindowOpen()) ChatManager.Instance.isNewMessage = true;
            }
        }

        /// <summary>
        /// Returns before activating or filling the instance when the prefab has no MessageHandler;
        /// otherwise the text is shown under the sender name "SYSTEM".
        /// </summary>
        private void InstantiateSystemMessage(string message)
        {
            GameObject newMessageObj = Instantiate(systemMessagePrefab, messagesHolder);

            if (newMessageObj.GetComponentInChildren<MessageHandler>() == null) return;

            newMessageObj.SetActive(true);
            newMessageObj.GetComponentInChildren<MessageHandler>().SetText(message, false, "SYSTEM", "", "");
        }

        /// <summary>
        /// Differs from InstantiateSystemMessage only in the prefab and the final
        /// "SystemErrorMessage" argument passed to SetText.
        /// </summary>
        public void InstantiateErrorSystemMessage(string message)
        {
            GameObject newMessageObj = Instantiate(systemErrorMessagePrefab, messagesHolder);

            if (newMessageObj.GetComponentInChildren<MessageHandler>() == null) return;

            newMessageObj.SetActive(true);
            newMessageObj.GetComponentInChildren<MessageHandler>().SetText(message, false, "SYSTEM", "", "SystemErrorMessage");
        }

        /// <summary>
        /// Registers the panel with SceneHandler, activates it, and starts the show animation only
        /// if the bool is not already set. It then makes the panel interactive and notifies
        /// SceneHandler. Any exception ends the sequence early and is swallowed, so later steps can
        /// be skipped silently.
        /// </summary>
        public void OpenPanel()
        {
            try
            {
                SceneHandler.Instance().AddPanelToList(gameObject.name, true);

                gameObject.SetActive(true);

                // Show panel
                if (!panelAnimator.GetBool("Panel"))
                    panelAnimator.SetBool("Panel", true);

                panelCanvasGroup.interactable = true;
                panelCanvasGroup.blocksRaycasts = true;

                SceneHandler.Instance().OnPanelOpened();

                // In gamepad mode the bottom input row is hidden, so input goes through the
                // gamepad paths instead.
                if (gamepadNavHelper != null && UIManager.InGamepadMode) bottomRow.gameObject.SetActive(false);

                if (SceneHandler.Instance().IsInSpectator())
                    UIManager.Instance.UpdateAFK(false);

                if (SceneHandler.Instance().GetCurrentSceneIndex() != 2)
                {
                    // The object was just activated, so this holds unless a parent is inactive;
                    // the event is not raised in scene index 2.
                    if (ChatWindowOpen())
                        onChatPanelOpened?.Invoke();
                }
            }
            catch { }
        }

        /// <summary>
        /// With shouldrun false the object is simply deactivated, with no animation, no
        /// SceneHandler notice and no event. With true, the object stays active while the animator
        /// hides it, so ChatWindowOpen is usually still true at the event check and the closed
        /// event is left to AnimationEvent_DisablePanel.
        /// </summary>
        public void ClosePanel(bool shouldrun = true)
        {
            try
            {
                if (shouldrun)
                {
                    SceneHandler.Instance().AddPanelToList(gameObject.name, false);

                    // Hide panel
                    if (panelAnimator.GetBool("Panel"))
                    {
                        panelAnimator.SetBool("Panel", false);
                    }

                    panelCanvasGroup.interactable = false;
                    panelCanvasGroup.blocksRaycasts = false;

                    SceneHandler.Instance().OnPanelClosed();

                    if (SceneHandler.Instance().GetCurrentSceneIndex() != 2)
                    {
                        if (!ChatWindowOpen())
                            onChatPanelClosed?.Invoke();
                    }
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
            catch { }
        }

        /// <summary>
        /// Deactivates the panel and raises the closed event outside scene index 2; after
        /// ClosePanel(true) this is normally where the closed event fires.
        /// </summary>
        public void AnimationEvent_DisablePanel()
        {
            gameObject.SetActive(false);

            if (SceneHandler.Instance().GetCurrentSceneIndex() != 2)
                onChatPanelClosed?.Invoke();
        }

        /// <summary>
        /// Uses activeInHierarchy, so it is false whenever this object or any parent is inactive;
        /// ChatWindowOpen returns the same value.
        /// </summary>
        public bool IsPanelOpened()
        {
            return gameObject.activeInHierarchy;
        }

        public void SetChatMessage(string message)
        {
            messageToSend.text = message;
        }

        /// <summary>
        /// Sends are gated by the click window and the send button's state. Each accepted send adds
        /// to the spam counter and disables the send button until OnTyping or FocusInputField
        /// re-enables it, and the input text is not cleared here. Outside scene index 2, "/"
        /// commands go straight to ChatManager.SendChatMessage, while other text is passed through
        /// replacementDictionary and the translation path with a "Processing" system notice. Scene
        /// index 2 skips both commands and replacements.
        /// </summary>
        public void SendChatMessage()
        {
            if (mouseClicked) return;

            if (!CanSendChatMessage()) return;

            spamCounter += 1.25f;

            SetSendButtonInteractable(false);

            if (SceneHandler.Instance().GetCurrentSceneIndex() != 2)
            {
                if (messageToSend.text.StartsWith("/"))
                {
                    ChatManager.Instance.SendChatMessage(messageToSend.text);
                }
                else
                {
                    // Each replacement works on the previous result, so order matters: with
                    // {"a":"b","b":"c"} in that order, "ab" becomes "bb" and then "cc".
                    string newMessageToSend = replacementDictionary.Aggregate(messageToSend.text,
                        (current, replacement) => current.Replace(replacement.Key, replacement.Value));

                    ChatManager.Instance.SetSpecificTranslationTypeMessage(ChatManager.ChatTranslationType.SystemMessage, .5f, "Processing, please wait...");
                    ChatManager.Instance.SendTranslationController(newMessageToSend);
                }
            }
            else
            {
                ChatManager.Instance.SetSpecificTranslationTypeMessage(ChatManager.ChatTranslationType.SystemMessage, .5f, "Processing, please wait...");
                ChatManager.Instance.SendTranslationController(messageToSend.text);
            }
        }

        public bool ChatWindowOpen()
        {
            return gameObject.activeInHierarchy;
        }

        // Is Chat Focused
        public bool IsInputFieldFocused()
        {
            // The meeting panel never reports focus, which keeps Update's keyboard handling off
            // for it.
            if (isMeetingPanel)
                return false;

            return messageToSend.isFocused;
        }

        /// <summary>
        /// Fills the draft and moves the caret to its end without giving the field focus, then
        /// refreshes the send button from the new text. It does nothing unless the chat container,
        /// panel 0, is showing.
        /// </summary>
        public void FocusInputField(string input)
        {
            if (currentPanel != 0) return;

            if (disruptive) return;

            messageToSend.text = input;
            messageToSend.caretPosition = messageToSend.text.Length;
            messageToSend.MoveTextEnd(false);
            SetSendButtonInteractable(true);
        }

        public void UnFocusInputField()
        {
            EventSystem.current.SetSelectedGameObject(null);
        }

        /// <summary>
        /// Starts one typing window only when the field has focus and none is running, and
        /// refreshes the send button on every call, focused or not.
        /// </summary>
        public void OnTyping()
        {
            if (messageToSend.isFocused)
                if (!isTyping)
                {
                    isTyping = true;

                    UIManager.Instance.UpdateAFK(true);
                }

            SetSendButtonInteractable(messageToSend.text.Length > 0);
        }

        /// <summary>
        /// The icon is full white and the send image opaque only when enabled is true and there is
        /// text; otherwise both are dimmed. The button is interactable under the same rule, and its
        /// navigation follows. The record icon shows only when enabled is false, the text is empty,
        /// and voice messages are allowed and connected. After a send, enabled is false but text
        /// remains, so both the button and the record icon are off.
        /// </summary>
        private void SetSendButtonInteractable(bool enabled)
        {
            if (sendMessageIcon == null) return;
            Image img = sendMessageIcon.GetComponent<Image>();
            
            if (enabled == true)
            {
                if (messageToSend.text.Length > 0)
                {
                    img.color = Color.white;
                    sendMessageImage.color = new Color(sendMessageImage.color.r, sendMessageImage.color.g,
                                                        sendMessageImage.color.b, 1);
                }
                else if (messageToSend.text.Length == 0 || isRecording)
                {
                    img.color = new Color(.25f, .25f, .25f, .5f);
                    sendMessageImage.color = new Color(sendMessageImage.color.r, sendMessageImage.color.g,
                                                        sendMessageImage.color.b, 0);
                }
            }
            else
            {
                img.color = new Color(.25f, .25f, .25f, .5f);
                sendMessageImage.color = new Color(sendMessageImage.color.r, sendMessageImage.color.g,
                                                    sendMessageImage.color.b, 0);
            }

            sendButton.button.interactable = enabled && messageToSend.text.Length > 0;
            sendButton.SetNavigationMode(enabled && messageToSend.text.Length > 0 ? Navigation.Mode.Automatic : Navigation.Mode.None, false);

            recordMessageIcon.SetActive(!enabled && messageToSend.text.Length == 0 && ChatManager.Instance.CanReceiveVoiceMessage == true && ChatManager.Instance.IsChatConnected);

            Transform toggleRow = messageToSend.transform.parent;
            // Every Toggle directly under the input field's parent mirrors the send button's
            // interactable state.
            foreach (Transform child in toggleRow) // Interact with messageToSend's parent
            {
                if (child.GetComponent<Toggle>() != null) // Find toggle
                {
                    child.GetComponent<Toggle>().isOn = sendButton.button.interactable; // Set toggle state
                }
            }
        }

        /// <summary>
        /// Sets navigation to None, in mode and settings, on every ModularUIButtonHandler under the
        /// panel, inactive ones included; the bool argument plays no part.
        /// </summary>
        private void SelectSendButton(bool select)
        {
            var firstButton = gameObject.GetComponentsInChildren<ModularUIButtonHandler>(true);
            
            foreach (ModularUIButtonHandler button in firstButton)
            {
                Navigation currentNav = new Navigation();

                currentNav.mode = Navigation.Mode.None;
                button.SetNavigationMode(Navigation.Mode.None);
                button.SetNavigationService(currentNav);
            }
        }

        /// <summary>
        /// True only outside the click window and while the send button is interactable, which
        /// SetSendButtonInteractable allows only when there is text.
        /// </summary>
        private bool CanSendChatMessage()
        {
            return mouseClicked == false && sendButton.button.interactable == true;
        }

        public void SetHostName(string hostName)
        {
            if (roomHostText != null) roomHostText.text = hostName;
        }

        public void UpdatePlayerCount()
        {
            if (numOfPlayersText != null)
            {
                // The plural comes from a count above 1: 1 gives "1 player in match", 3 gives "3
                // players in match", and 0 gives "0 player in match".
                numOfPlayersText.text = NetworkManager.Instance.GetTotalPlayerCount + " player" + (NetworkManager.Instance.GetTotalPlayerCount > 1 ? "s" : "") +  " in match";
            }
        }

        /// <summary>
        /// A negative index hides every container and returns without touching currentPanel,
        /// currentPlayer, the blocker or the send button.
        /// </summary>
        public void SetPanelActive(int index)
        {
            if (index < 0)
            {
                for (var i = 0; i < containers.Length; i++)
                {
                    if (containers[i] != null)
                        containers[i].SetActive(i == index);
                }
                return;
            }

            currentPanel = index;
            currentPlayer = null;

            for (var i = 0; i < containers.Length; i++)
            {
                if (containers[i] != null)
                    containers[i].SetActive(i == index);
            }

            // Any container other than 0 puts the blocker up and disables the send button
            // component, so chat can't be sent from profile or report views.
            containerBlocker.SetActive(index != 0);

            if (sendButton != null)
                sendButton.button.enabled = index == 0;

            if (index == 4)
            {
                foreach (MainUIButtonHandler button in yesButtons)
                {
                    if (button != null)
                        button.button.enabled = RecordingSystem.CurrentRecordData.userData != null &&
                            RecordingSystem.CurrentRecordData.userData[ReportAction.userId] != null;
                }
                foreach (MainUIButtonHandler button in noButtons)
                {
                    if (button != null)
                        button.button.enabled = RecordingSystem.CurrentRecordData.userData != null &&
                            RecordingSystem.CurrentRecordData.userData[ReportAction.userId] != null;
                }
            }
        }

        /// <summary>
        /// Records the UID for reporting and fills the profile labels and cosmetics. Report and
        /// block rows follow the server settings first. A moderator then always gets the report row
        /// with a punish label, and bot lobbies always get the block row labelled from the current
        /// block state. Assumes the reportText and blockText labels exist whenever their rows do.
        /// </summary>
        public void SetPlayer(PlayableEntityInfo playerInfo)
        {
            currentPlayer = playerInfo;
            // The profile's player is the one a report from this panel is about.
            RecordingSystem.Record(playerInfo.GetUID);

            if (playerText != null)
                playerText.text = currentPlayer.DisplayName + "'s Profile";

            if (reportRow != null)
                reportRow.SetActive(NetworkManager.Instance.ServerSettings.reporting);
            if (blockRow != null)
                blockRow.SetActive(NetworkManager.Instance.ServerSettings.blocking);
            if (playerName != null)
                playerName.text = currentPlayer.DisplayName;

            CheckClothesSprite(currentPlayer.cosmeticData.badgeId);
            CheckEyesSprite(currentPlayer.cosmeticData.eyesId);
            CheckHatSprite(currentPlayer.cosmeticData.hatId);
            if (icon != null)
                icon.sprite = currentPlayer.GetPlayerIcon();

            if (NetworkManager.LocalClient.CheckModerator())
            {
                if (reportRow != null)
                {
                    reportRow.SetActive(true);
                    reportText.text = "Punish Player\nCareful";
                }
            }

            if (NetworkManager.Instance.ServerSettings.botLobby)
            {
                if (blockRow != null)
                {
                    blockRow.SetActive(true);
                    blockText.text = NetworkManager.Instance.IsPlayerBlocked(currentPlayer.GetUID)
                        ? "Unblock"
                        : "Block";
                }
            }
        }

        /// <summary>
        /// An unknown ID falls back to the first database entry, so a sprite is always applied;
        /// CheckEyesSprite and CheckHatSprite do the same.
        /// </summary>
        public void CheckClothesSprite(string overrideClothesId)
        {
            var clothesUnlockable = UIManager.Unlockables.GetUnlockableByID(overrideClothesId);
            if (clothesUnlockable == null) clothesUnlockable = UIManager.Unlockables.unlockableDatabase[0];
            SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.CLOTHES, clothesUnlockable);
        }

        public void CheckEyesSprite(string overrideEyesId)
        {
            var eyesUnlockable = UIManager.Unlockables.GetUnlockableByID(overrideEyesId);
            if (eyesUnlockable == null) eyesUnlockable = UIManager.Unlockables.unlockableDatabase[0];
            SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.EYES, eyesUnlockable);
        }

        public void CheckHatSprite(string overrideHatId)
        {
            var hatUnlockable = UIManager.Unlockables.GetUnlockableByID(overrideHatId);
            if (hatUnlockable == null) hatUnlockable = UIManager.Unlockables.unlockableDatabase[0];
            SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.HAT, hatUnlockable);
        }

        /// <summary>
        /// The sprite is taken from the unlockable for the given slot, and a missing Image for that
        /// slot leaves the sprite unset.
        /// </summary>
        private void SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType type, UnlockableInfo unlockable)
        {
            var sprite = unlockable.GetUnlockableSprite(type);

            switch (type)
            {
                case BaseUnlockablePrefabHandler.UnlockableType.HAT:
                    if (hat != null)
                        hat.sprite = sprite;
                    break;
                case BaseUnlockablePrefabHandler.UnlockableType.EYES:
                    if (eyes != null)
                        eyes.sprite = sprite;
                    break;
                case BaseUnlockablePrefabHandler.UnlockableType.CLOTHES:
                    if (clothes != null)
                        clothes.sprite = sprite;
                    break;
            }
        }

        /// <summary>
        /// Includes inactive children, so hidden containers' buttons are changed too.
        /// </summary>
        public void SetInteractableForButtons(bool enable)
        {
            foreach (Button button in GetComponentsInChildren<Button>(true))
                button.interactable = enable;
        }

        /// <summary>
        /// Two-step report: the first call from panel 3 moves to panel 4, and the call from panel 4
        /// submits the report and closes the panel. Other panels ignore the call.
        /// </summary>
        public void ReportPlayer()
        {
            switch (currentPanel)
            {
                case 3:
                    SetPanelActive(4);
                    break;
                case 4:
                    RecordingSystem.ReportAction("Chat Panel", isLogOut: true);
                    ClosePanel();
                    break;
            }
        }

        public void SetReportPlayerActive(bool enabled)
        {
            reportRow.SetActive(enabled);
        }

        /// <summary>
        /// Blocks the player whose profile is shown (or unblocks one already blocked): a blocked
        /// player's messages are no longer shown, and the row's label offers the other choice.
        /// </summary>
        public void BlockUID()
        {
            if (currentPlayer == null) return;
            string uid = currentPlayer.GetUID;
            NetworkManager.Instance.ToggleBlockPlayer(uid);
            bool blocked = NetworkManager.Instance.IsPlayerBlocked(uid);
            if (blocked) blockedUsers.Add(uid);
            else blockedUsers.Remove(uid);
            if (blockText != null) blockText.text = blocked ? "Unblock" : "Block";
        }

        public void SetBlockPlayerActive(bool enabled)
        {
            blockRow.SetActive(enabled);
        }

        /// <summary>
        /// The toast is parented to this panel and filed in chatToastHandlers, then handed to a
        /// coroutine that removes it once the chat window is open.
        /// </summary>
        private void AddChatToast(string userId, string message, ChatManager.ChatTranslationType translationType)
        {
            var chatToastHandler = Instantiate(messageToastPrefab, transform).GetComponent<ChatToastHandler>();
            chatToastHandler.translationType = translationType;
            chatToastHandler.InitializedMessage(UIManager.Instance.TryGetImage(userId), userId, message);

            chatToastHandlers.Add(chatToastHandler);

            StartCoroutine(RefreshChatToastHolder(chatToastHandler));
        }

        /// <summary>
        /// Checks every 0.01 seconds; if the window is already open, the loop is skipped and the
        /// toast is removed during the StartCoroutine call itself.
        /// </summary>
        private IEnumerator RefreshChatToastHolder(ChatToastHandler chatToastHandler)
        {
            while (!ChatWindowOpen())
            {
                yield return new WaitForSeconds(.01f);
            }

            RemoveChatToast(chatToastHandler);
        }

        /// <summary>
        /// Toasts not in the list are left alone, so a second removal of the same toast is
        /// harmless.
        /// </summary>
        public void RemoveChatToast(ChatToastHandler toast)
        {
            if (chatToastHandlers.Contains(toast))
            {
                chatToastHandlers.Remove(toast);

                Destroy(toast.gameObject);
            }
        }

        public void ClearAllChatToasts()
        {
            for (var i = 0; i < chatToastHandlers.Count; i++)
            {
                Destroy(chatToastHandlers[i].gameObject);
            }

            chatToastHandlers.Clear();
        }

        /// <summary>
        /// Acts only once the sound bank reports at least 0.1 seconds of recording. A release then
        /// resets the panel state and stops recording, while a press updates the state. Anything
        /// shorter only shows a system toast with the hold hint.
        /// </summary>
        public void SetRecordingState(bool state)
        {
            if (SoundManager.bank.GetCurrentRecordingTime >= .1f)
            {
                if (!state)
                {
                    SetRecordingStateDelay(false);
                    SoundManager.bank.StopVoiceRecording();
                    return;
                }
                SetRecordingStateDelay(state);
            }
            else
            {
                AddChatToast("SYSTEM", "Hold to record message \\n(Minimum .1 seconds)", ChatManager.ChatTranslationType.SystemMessage);
            }
        }

        /// <summary>
        /// After a 0.01-second wait, recording shows "Recording.." in the disabled input field, and
        /// stopping clears it and re-enables the field. In both cases the send button is refreshed
        /// from the new text.
        /// </summary>
        private IEnumerator C_SetRecordingStateDelay(bool state)
        {
            yield return new WaitForSeconds(.01f);
            isRecording = state;
            messageToSend.text = isRecording ? "Recording.." : "";
            messageToSend.enabled = !state;
            SetSendButtonInteractable(true);
        }

        /// <summary>
        /// Clears the UI selection even when the voice checks below then stop the state change.
        /// </summary>
        private void SetRecordingStateDelay(bool state)
        {
            EventSystem.current.SetSelectedGameObject(null);
            if (ChatManager.Instance.CanReceiveVoiceMessage == false) return;
            if (!ChatManager.Instance.IsChatConnected) return;
           
            StartCoroutine(C_SetRecordingStateDelay(state));
        }

        /// <summary>
        /// Runs only in scene indexes 0 and 2, resetting the scroll, stripping button navigation
        /// and applying one stick read.
        /// </summary>
        public void SetupGamepadNavigation(bool setup)
        {
            if (SceneHandler.Instance().GetCurrentSceneIndex() == 0 || SceneHandler.Instance().GetCurrentSceneIndex() == 2)
            {
                SetupChatScroll(setup);
                SetupChatNavigation();
                RStickMoved();
            }
        }

        private void SetupChatNavigation()
        {
            gamepadNavHelper.ResetVariables();

            var replaceUID = UIManager.Instance.ReplaceInputKeySprite(KeyCode.E);
            // The bottom row hides on Android and iPhone, or when the window is open in gamepad
            // mode; otherwise it shows. For example, a desktop with a closed window shows it.
            bottomRow.gameObject.SetActive((Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) || (!ChatWindowOpen() ? false : UIManager.InGamepadMode) ? false : true);

            // The first two handlers here and under readyButtonChatHolder lose navigation and get
            // an empty click action before their listeners are rebuilt. Both lists need at least
            // two handlers, in the order the inline labels give.
            var firstButton = gameObject.GetComponentsInChildren<ModularUIButtonHandler>(true);
            for (var i = 0; i < 2; i++)
            {
                Navigation currentNav = new Navigation();

                // Chat toggle : Hold to send voice message
                if (i == 0)
                {
                    currentNav.mode = Navigation.Mode.None;
                    firstButton[i].SetNavigationMode(Navigation.Mode.None);
                    firstButton[i].SetNavigationService(currentNav);
                    firstButton[i].SetClickAction(new UnityEngine.Events.UnityEvent());
                    firstButton[i].SetAllButtonListeners();
                }
                // Send Chat message
                else if (i == 1)
                {
                    currentNav.mode = Navigation.Mode.None;
                    firstButton[i].SetNavigationMode(Navigation.Mode.None);
                    firstButton[i].SetNavigationService(currentNav);
                    firstButton[i].SetClickAction(new UnityEngine.Events.UnityEvent());
                    firstButton[i].SetAllButtonListeners();
                }
            }

            var secondButton = readyButtonChatHolder.GetComponentsInChildren<ModularUIButtonHandler>(true);
            for (var i = 0; i < 2; i++)
            {
                Navigation currentNav = new Navigation();

                // Ready / Start
                if (i == 0)
                {
                    currentNav.mode = Navigation.Mode.None;
                    secondButton[i].SetNavigationMode(Navigation.Mode.None);
                    secondButton[i].SetNavigationService(currentNav);
                    secondButton[i].SetClickAction(new UnityEngine.Events.UnityEvent());
                    secondButton[i].SetAllButtonListeners();
                }
                // Customize Character
                else if (i == 1)
                {
                    currentNav.mode = Navigation.Mode.None;
                    secondButton[i].SetNavigationMode(Navigation.Mode.None);
                    secondButton[i].SetNavigationService(currentNav);
                    secondButton[i].SetClickAction(new UnityEngine.Events.UnityEvent());
                    secondButton[i].SetAllButtonListeners();
                }
            }
        }

        /// <summary>
        /// Gamepad mode only, and only with a scroll rect and at least one message. Turning off
        /// resets to 1, while turning on picks a position by message count: up to 7 gives 1,
        /// exactly 8 gives 0.7, and 9 or more gives 0.1.
        /// </summary>
        private void SetupChatScroll(bool setup)
        {
            if (UIManager.InGamepadMode)
            {
                if (chatScrollRect == null) return;
                if (ChatManager.Instance.MessageCount == 0) return;

                if (setup == false)
                {
                    chatScrollRect.verticalNormalizedPosition = 1;
                    return;
                }

                // Reset values
                chatScrollRect.verticalNormalizedPosition = 1;

                // Apply values
                switch (ChatManager.Instance.MessageCount)
                {
                    case <= 7: chatScrollRect.verticalNormalizedPosition = 1; break;
                    case 8: chatScrollRect.verticalNormalizedPosition = .7f; break;
                    case >= 9: chatScrollRect.verticalNormalizedPosition = .1f; break;
                }
            }
        }

        /// <summary>
        /// Reads as (gamepad mode and scene 0) or scene 2, since &amp;&amp; binds tighter than ||.
        /// </summary>
        private void RStickMoved()
        {
            if (UIManager.InGamepadMode && SceneHandler.Instance().GetCurrentSceneIndex() == 0 || SceneHandler.Instance().GetCurrentSceneIndex() == 2)
            {
                if (chatScrollRect.IsActive())
                {
                    // Past 0.5 on the stick's y axis, one step is taken and the cooldown starts;
                    // up steps currentValue down to no less than 0, down steps it up to no more
                    // than the message count. At 60 fps the 0.2-second cooldown lets a held stick
                    // step about every 12 frames.
                    if (rStickAction.ReadValue<Vector2>().y > .5f)
                    {
                        if (inCooldown == false)
                        {
                            inCooldown = true;

                            currentValue -= 1;

                            // Hard factor
                            if (currentValue < 0) currentValue = 0;
                            if (ChatManager.Instance.MessageCount == 0) currentValue = 0;
                        }
                    }
                    else if (rStickAction.ReadValue<Vector2>().y < -.5f)
                    {
                        if (inCooldown == false)
                        {
                            inCooldown = true;

                            currentValue += 1;

                            // Hard factor
                            if (currentValue >= ChatManager.Instance.MessageCount) currentValue = ChatManager.Instance.MessageCount;
                            if (ChatManager.Instance.MessageCount == 0) currentValue = 0;
                        }
                    }

                    // Software factor
                    if (inCooldown == true)
                    {
                        navTimer += Time.deltaTime;
                        if (navTimer >= navCooldown)
                        {
                            navTimer = 0;
                            inCooldown = false;
                        }
                    }

                    // Position is currentValue divided by the message count: with 4 messages and
                    // currentValue 1 it is 0.25. It falls back to 1 when the window is closed in
                    // scene 0 or no meeting is running in scene 2, and is left alone in other
                    // scenes.
                    switch (SceneHandler.Instance().GetCurrentSceneIndex())
                    {
                        case 0:
                            if (ChatWindowOpen())
                                chatScrollRect.verticalNormalizedPosition = currentValue * (float)Math.Pow(ChatManager.Instance.MessageCount, -1);
                            else
                                chatScrollRect.verticalNormalizedPosition = 1;
                            break;
                        case 2:
                            if (GameManager.Instance.IsInMeeting())
                                chatScrollRect.verticalNormalizedPosition = currentValue * (float)Math.Pow(ChatManager.Instance.MessageCount, -1);
                            else
                                chatScrollRect.verticalNormalizedPosition = 1;
                            break;
                    }
                }
            }
        }
    }
}
