/*
 * Runs an in-game chat panel with one NPC: it shows the NPC's paperdoll portrait, loads the saved
 * conversation through NPCManager.SendMessage, and turns each Chat record into a player, NPC or
 * system message object under messagesHolder. Initialize must run before OpenPanel, because every
 * later method reads the npc and npcManager fields it sets. On first contact the panel skips the
 * server and asks for a nickname; that request comes back through SendNickname and
 * ShowNicknameResult. Feedback follows the same send-then-show-result path, while Update drives
 * the scrollbar and right-stick gamepad navigation between the chat tabs and the message list.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Managers.GameManagers;
using Objects;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.UI;

namespace Handlers.ChatHandlers
{
    public partial class NPCChatPanelHandler : MonoBehaviour
    {
        /// <summary>
        /// Prefabs instantiated under messagesHolder: messagePrefab for the player's messages,
        /// messageFlippedPrefab for NPC replies, systemMessagePrefab for localized system notices.
        /// </summary>
        [Header("Prefabs")] 
        public GameObject messagePrefab;
        public GameObject messageFlippedPrefab;
        public GameObject systemMessagePrefab;

        /// <summary>
        /// buttonObj is the send button, whose interactable state follows SetCanSendMessage;
        /// endConversationButton is enabled only for the chat owner.
        /// </summary>
        [Header("Objects")] 
        [SerializeField] private Button buttonObj;
        [SerializeField] private Button endConversationButton;
        public Transform messagesHolder;
        public TMP_InputField messageToSend;
        
        /// <summary>
        /// Paperdoll layers: icon is the body and carries the outfit top, while hat and eyes are
        /// hidden when no matching attire is equipped.
        /// </summary>
        [Header("NPC Image")]
        [SerializeField] private Image hat;
        [SerializeField] private Image eyes;
        [SerializeField] private Image clothes;
        [SerializeField] private Image icon;

        /// <summary>
        /// Upper bound on message objects kept under messagesHolder while loading history; the
        /// oldest child is removed first.
        /// </summary>
        [Header("Options")]
        [SerializeField] private int maxMessages;
        
        [SerializeField] private TMP_Text npcName;
        
        /// <summary>
        /// loadingPanel and blocker are always shown and hidden together while a server request is
        /// pending.
        /// </summary>
        [Header("Loading Panel")]
        [SerializeField] private GameObject loadingPanel;
        [SerializeField] private GameObject blocker;

        /// <summary>
        /// container holds the nickname form and is hidden once a nickname is accepted.
        /// </summary>
        [Header("Choose Nickname")] 
        [SerializeField] private GameObject container;
        [SerializeField] private TMP_InputField nicknameInput;
        [SerializeField] private MainUIButtonHandler createNicknameButton;
        [SerializeField] private TMP_Dropdown pronounsDropdown;

        [Header("Feedback")] 
        [SerializeField] private GameObject feedbackPanel;
        [SerializeField] private TMP_InputField feedbackInput;
        [SerializeField] private MainUIButtonHandler feedbackSendButton;
        
        [Header("Gamepad")]
        [SerializeField] private GamepadNavHelper gamepadNavHelper;
        [SerializeField] private UnityEngine.UI.ScrollRect chatScrollRect;
        /// <summary>
        /// Right-stick state: currentValue picks the focus target (0 means the first chat tab, 1
        /// means the first message). navCooldown is the minimum delay between two stick steps,
        /// navTimer collects time toward it, and minNavValue is the dead zone used outside
        /// scrolling.
        /// </summary>
        private InputAction rStickAction;
        private int currentValue = 1;
        private float navCooldown;
        private float navTimer;
        private bool inCooldown = false;
        private float minNavValue = 0.5f;

        /// <summary>
        /// Set by SetMouseClicked; while mouseClicked is true, SetContainerActive ignores calls,
        /// and Update clears it 0.5 seconds later.
        /// </summary>
        private ObscuredBool mouseClicked = false;
        private ObscuredFloat mouseClickTimer = 0.5f;

        private NPCManager npcManager;
        private NPC npc;
        /// <summary>
        /// canSendMessage is recomputed by CanSend; waitingOnNickname gates EndConversation;
        /// currentTab stores the tab last requested through SetContainerActive.
        /// </summary>
        private bool canSendMessage;
        private bool sentOpenedEvent;
        private bool waitingOnNickname;
        private bool waitingOnResponse;
        private int currentTab = 0;

        private void Update()
        {
            // Counts up from 0 after SetMouseClicked, then releases the click lock once 0.5
            // seconds have passed.
            if (mouseClickTimer < 0.5f)
                mouseClickTimer += Time.deltaTime;
            else
                mouseClicked = false;

            // Shows the vertical scrollbar only when the message content is taller than the
            // viewport, so short conversations have no scrollbar.
            if (chatScrollRect.content.sizeDelta.y > chatScrollRect.viewport.rect.height)
            {
                if (!chatScrollRect.verticalScrollbar.gameObject.activeInHierarchy)
                    chatScrollRect.verticalScrollbar.gameObject.SetActive(true);
            }
            else
            {
                if (chatScrollRect.verticalScrollbar.gameObject.activeInHierarchy)
                    chatScrollRect.verticalScrollbar.gameObject.SetActive(false);
            }

            // Stick handling only runs after SetupGamepadNavigation has found the action and
            // EnableNavigation has enabled it.
            if (rStickAction == null || !rStickAction.enabled)
                return;

            // When the scrollbar is visible, the stick scrolls the chat instead of moving focus,
            // and the method returns either way, so focus toggling below never happens while
            // scrolling is possible.
            if (chatScrollRect.verticalScrollbar != null && chatScrollRect.verticalScrollbar.gameObject.activeInHierarchy)
            {
                var rStick = rStickAction.ReadValue<Vector2>();
                
                // Any non-zero vertical input scrolls here, because this branch has no dead zone.
                if (Mathf.Abs(rStick.y) > 0)
                {
                    // Cooldown gate: navTimer only grows while the stick is held. With navCooldown
                    // at 0.15, a held stick scrolls about once every 0.15 seconds, not every
                    // frame.
                    if (inCooldown)
                    {
                        navTimer += Time.deltaTime;

                        if (navTimer < navCooldown)
                            return;
                        
                        navTimer = 0;
                        inCooldown = false;
                    }
                    
                    // The step grows with stick deflection and shrinks with screen height. For
                    // example, y = 0.5 on a 1080-pixel-high screen adds 0.5 / 1080 × 1500 ≈ 0.69
                    // to the normalized position, which is then clamped to 0..1.
                    chatScrollRect.verticalNormalizedPosition =
                        Mathf.Clamp01(chatScrollRect.verticalNormalizedPosition + (rStick.y / Screen.height) * 1500);
                    
                    navTimer = 0;
                    inCooldown = true;
                }
                
                return;
            }

            // Focus-toggle mode, used when there is nothing to scroll: inputs with a magnitude
            // below 0.5 are ignored.
            var stickValue = rStickAction.ReadValue<Vector2>().y;

            if (Mathf.Abs(stickValue) < minNavValue)
                return;

            if (inCooldown)
            {
                navTimer += Time.deltaTime;
                if (navTimer < navCooldown)
                    return;
                
                navTimer = 0;
                inCooldown = false;
            }

            // There are only two targets, so either direction flips the value. Pushing down from 1
            // gives 2, which wraps to 0; pushing up from 1 gives 0. Exactly -0.5 passes the dead
            // zone but falls into the decrement branch.
            if (stickValue < -0.5)
            {
                currentValue++;

                if (currentValue > 1)
                    currentValue = 0;
            }
            else
            {
                currentValue--;

                if (currentValue < 0)
                    currentValue = 1;
            }
            
            // currentValue 0 selects the first chat tab and 1 selects the first message, so
            // messagesHolder needs at least one child here; the selection is then given its
            // navigation highlight.
            GamepadNav.Instance.SetSelected(currentValue == 0 ? GamepadNavHelper.Instance.chatTabsHolder.GetChild(0).gameObject : messagesHolder.GetChild(0).gameObject);
            EventSystemHandler.Instance.selected.GetComponent<SelectedColorHandler>().NavigationSelect();
            
            navTimer = 0;
            inCooldown = true;
        }

        /// <summary>
        /// The npc field is looked up again by characterId from NPCManager, so the panel works on
        /// the manager's NPC instance rather than the npcData argument itself.
        /// </summary>
        public void Initialize(NPCManager manager, NPC npcData)
        {
            npcManager = manager;
            npc = NPCManager.GetNPCById(npcData.characterId);
            SetNPCImage();
            
            messageToSend.text = "";
            // The input starts empty, and its placeholder names the NPC by first name.
            messageToSend.placeholder.GetComponent<TMP_Text>().text = "Send message to " + npc.firstName + "...";
        }

        private void SetNPCImage()
        {
            // Empty overrides are ignored by the IsNullOrWhiteSpace checks, so only equipped
            // attire is used here.
            CheckClothesSprite("");
            CheckHatSprite("");
            CheckEyesSprite("");
            
            // This line runs after the three checks, so icon always ends up with one of these two
            // sprites, whichever sprite CheckClothesSprite assigned.
            icon.sprite = ResourcesHandler.Sprites[NPCManager.GetNPCById(npc.characterId).appearanceType == AppearanceType.Animation ? "DebugAnimationSprite" : "DebugNPCSpriteNoClothes"];
            npcName.text = FormatHandler.GetUpperName(npc);
        }

        /// <summary>
        /// Used for Paperdoll NPCs only. The equipped outfit top wins, overrideClothesId is used
        /// only when nothing is equipped, and with neither the icon falls back to a default body
        /// sprite.
        /// </summary>
        public void CheckClothesSprite(string overrideClothesId)
        {
            var npc = NPCManager.GetNPCById(this.npc.characterId);
            
            if (npc != null && npc.appearanceType == AppearanceType.Paperdoll && icon != null && clothes != null)
            {
                var unlockable = npc.equippedAttire?.outfitTop;

                if (unlockable == null && !string.IsNullOrWhiteSpace(overrideClothesId))
                    unlockable = new UnlockableInfo
                    {
                        gameUnlockableId = overrideClothesId,
                        isAnimation = false
                    };

                if (unlockable != null)
                {
                    SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.OutfitTop,
                        unlockable);
                }
                else
                {
                    icon.sprite = ResourcesHandler.Sprites["DebugNPCSpriteMale_NotPremium"];
                }
            }
        }

        /// <summary>
        /// Same rule as CheckClothesSprite for the head slot, except that with no hat at all the
        /// hat image is cleared and hidden.
        /// </summary>
        public void CheckHatSprite(string overrideHatId)
        {
            var npc = NPCManager.GetNPCById(this.npc.characterId);
            
            if (npc != null && npc.appearanceType == AppearanceType.Paperdoll && hat != null)
            {
                var unlockable = npc.equippedAttire?.headCostume;
                
                if (unlockable == null && !string.IsNullOrWhiteSpace(overrideHatId))
                    unlockable = new UnlockableInfo
                    {
                        gameUnlockableId = overrideHatId,
                        isAnimation = false
                    };

                if (unlockable != null)
                {
                    SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.HeadCostume,
                        unlockable);
                }
                else
                {
                    hat.sprite = null;
                    hat.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// The eyes image is driven by the hairAccessory attire slot. With neither an equipped item
        /// nor an override, the image is cleared and hidden.
        /// </summary>
        public void CheckEyesSprite(string overrideEyesId)
        {
            var npc = NPCManager.GetNPCById(this.npc.characterId);
            
            if (npc != null && npc.appearanceType == AppearanceType.Paperdoll && eyes != null)
            {
                var unlockable = npc.equippedAttire?.hairAccessory;
                
                if (unlockable == null && !string.IsNullOrWhiteSpace(overrideEyesId))
                    unlockable = new UnlockableInfo
                    {
                        gameUnlockableId = overrideEyesId,
                        isAnimation = false
                    };

                if (unlockable != null)
                {
                    SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.HairAccessory,
                        unlockable);
                }
                else
                {
                    eyes.sprite = null;
                    eyes.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Loads the preview sprite for the slot. When none is found, the current image is left as
        /// it is, so a hidden hat or eyes layer stays hidden.
        /// </summary>
        private void SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType type,
            UnlockableInfo unlockable)
        {
            var sprite = ResourcesHandler.GetUnlockablePreview(type, unlockable);

            if (sprite == null)
                return;

            switch (type)
            {
                case BaseUnlockablePrefabHandler.UnlockableType.HairAccessory:
                    eyes.sprite = sprite;
                    eyes.gameObject.SetActive(true);
                    break;
                case BaseUnlockablePrefabHandler.UnlockableType.HeadCostume:
                    hat.sprite = sprite;
                    hat.gameObject.SetActive(true);
                    break;
                // The outfit replaces the body icon itself; icon is never hidden, so there is no
                // SetActive call here.
                case BaseUnlockablePrefabHandler.UnlockableType.OutfitTop:
                    icon.sprite = sprite;
                    break;
            }
        }

        /// <summary>
        /// The panel's sort order of 10 sits under the main canvas at 12, and the menu actions are
        /// hidden while the chat is open. The loading overlay is shown before the branch, and every
        /// path below hides it again.
        /// </summary>
        public void OpenPanel()
        {
            GetComponent<Canvas>().sortingOrder = 10;
            CommonHandlers.UIHandlers.GameUIManager.MainCanvas.sortingOrder = 12;
            Managers.UI.MenuActionsHandler.Instance.gameObject.SetActive(false);
            
            loadingPanel.SetActive(true);
            blocker.SetActive(true);
            
            gameObject.SetActive(true);
            GamepadNav.Instance.SetSelected(buttonObj.transform.gameObject);
            
            // First contact: no server call. A local "ch" system message asking for a nickname is
            // added, the flag is set so this only happens once per NPC, and focus moves into the
            // nickname form.
            if (!npc.encounteredChat.initialMessageReceived)
            {
                loadingPanel.SetActive(false);
                blocker.SetActive(false);
                
                SetWaitingOnNickname(true);

                Chat tempMessage = new Chat();
                var chatStuff = LocalizationGeneralHandler.GetLocalizedString("CHATSYSTEM", "CHAT.REQUESTNAME");
                    
                tempMessage.message = chatStuff;
                tempMessage.messageType = "ch";
                tempMessage.senderId = npc.characterId;
                    
                InstantiateMessage(npc, tempMessage);
                
                npc.encounteredChat.initialMessageReceived = true;
                GamepadNav.Instance.SetSelected(container.gameObject?.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(1).GetChild(1).GetChild(9).GetChild(0).gameObject);
                currentTab = 0;
            }
            else if(NPCManager.UserHasChat(npc, true))
            {
                npcManager.SendMessage(npc.characterId, new Chat
                {
                    chatId = UserDataHandler.UserInfo.chatId,
                    messageType = "r"
                }, messageCallback, (e) =>
                {
                    // Transport failure: a modal whose confirm action closes the panel, plus the
                    // connection error handler.
                    MessageAPI.ShowGenericMessageModal("Failed to load messages.", true, ClosePanel);
                    MessageAPI.ShowConnectionErrorHandler(e);
                    loadingPanel.SetActive(false);
                    blocker.SetActive(false);
                });
            }
            else
            {
                loadingPanel.SetActive(false);
                blocker.SetActive(false);
            }

            return;
            
            // Local function declared after the return so it can use the captured npc and fields;
            // it runs when the history request succeeds or reports an error.
            void messageCallback(MessagesResponse response)
            {
                // Drops the result if the panel was closed while the request was in flight.
                if (!gameObject.activeInHierarchy)
                    return;
                
                if (response.success)
                {
                    try
                    {
                        var chatMessages = UserDataHandler.UserInfo.searchedChatMessages;

                        // Walks the list from its last entry to its first, adding each as the
                        // newest child.
                        for (int loop = chatMessages.Count - 1; loop >= 0; loop--)
                        {
                            // Before each add, a full holder loses its oldest child. With
                            // maxMessages = 50 and 50 children, one is removed and one added,
                            // leaving 50. The object is detached before Destroy because Unity
                            // destroys at the end of the frame, and without detaching, childCount
                            // would not drop for the next iteration.
                            if (messagesHolder.childCount > maxMessages - 1)
                            {
                                var oldest = messagesHolder.GetChild(0).gameObject;
                                oldest.transform.SetParent(null);
                                Destroy(oldest);
                            }

                            var chatM = chatMessages[loop];

                            // Hidden messages are skipped, except for GMs, who see every message;
                            // trimming above still runs for skipped ones.
                            if (chatM.visible || UserDataHandler.IsGM())
                                InstantiateMessage(npc, chatM);
                        }
                    }
                    catch
                    {
                        Debug.LogError("Couldn't load messages.");
                        MessageAPI.ShowGenericMessageModal("Failed to load messages.", true, ClosePanel);
                    }
                }
                else
                {
                    MessageAPI.ShowGenericMessageModal("Failed to load messages.", true, ClosePanel);
                    MessageAPI.ShowErrorMessage(response.error);
                }

                loadingPanel.SetActive(false);
                blocker.SetActive(false);
            }
        }

        /// <summary>
        /// Refuses to close while the NPC chat is still waiting for a reply.
        /// </summary>
        public void ClosePanel()
        {
            if (npc.encounteredChat.waitingResponse)
                return;

            GetComponent<Canvas>().sortingOrder = 2;
            
            // The main canvas's first child is restored unless a DJ session is playing.
            if (!HelperFunctions.CurrentlyPlayingDJ())
                CommonHandlers.UIHandlers.GameUIManager.MainCanvas.transform.GetChild(0).gameObject.SetActive(true);
            
            // Scaled to zero as well as deactivated. Closing also returns the active container to
            // containers[1], disables the stick action and hands gamepad focus back to the window.
            transform.localScale = new Vector3(0, 0, 0);
            gameObject.SetActive(false);
            Managers.UI.MenuActionsHandler.Instance.gameObject.SetActive(true);
            
            CommonHandlers.UIHandlers.GameUIManager.ContainerManager.activeContainer = CommonHandlers.UIHandlers.GameUIManager.ContainerManager.containers[1];
            EnableNavigation(false);
            Actions.LoseFocus();
            GamepadNav.Instance.MoveToWindow();
        }

        public bool ChatWindowOpen()
        {
            // True only when the first child is active in the hierarchy, which also means the
            // panel itself is active.
            return transform.GetChild(0).gameObject.activeInHierarchy;
        }

        /// <summary>
        /// Ignored during the 0.5-second click lock. The tab is recorded even when the panel is
        /// inactive, but nothing else happens then.
        /// </summary>
        public void SetContainerActive(int tab)
        {
            if (mouseClicked)
                return;

            currentTab = tab;

            if (!gameObject.activeInHierarchy)
                return;

            // GMs skip this block, so their input is never greyed out or locked by it.
            if (!UserDataHandler.IsGM())
            {
                switch (tab)
                {
                    case 0:
                        // Until the opening nickname message has been shown, the input background
                        // is grey and sending is locked. After that, the colour and lock follow
                        // the last CanSend result.
                        if (!npc.encounteredChat.initialMessageReceived)
                        {
                            messageToSend.transform.parent.parent.parent.GetComponent<UnityEngine.UI.Image>()
                                .color = Color.gray;
                            SetCanSendMessage(false, false);
                        }
                        else
                        {
                            messageToSend.transform.parent.parent.parent.GetComponent<UnityEngine.UI.Image>()
                                .color = canSendMessage ? Color.white : Color.gray;
                            SetCanSendMessage(canSendMessage, false);
                        }

                        break;
                    case 1:
                        break;
                }
            }
            
            SetupChatNavigation();
            
            // Both the Chat and Options windows select the same targets. Tab 0 focuses a fixed
            // descendant inside the nickname container, and tab 1 focuses the second chat tab.
            switch (tab)
            {
                case 0:
                    switch (WindowsHandler.currentWindow)
                    {
                        case TelevisionWindowType.Chat:
                            GamepadNav.Instance.SetSelected(container.gameObject?.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(1).GetChild(1).GetChild(9).GetChild(0).gameObject);
                            break;
        
                        case TelevisionWindowType.Options:
                            GamepadNav.Instance.SetSelected(container.gameObject?.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(1).GetChild(1).GetChild(9).GetChild(0).gameObject);
                            break;
                    }
                    break;
        
                case 1:
                    switch (WindowsHandler.currentWindow)
                    {
                        case TelevisionWindowType.Chat:
                            if (gamepadNavHelper.chatTabsHolder)
                                GamepadNav.Instance.SetSelected(gamepadNavHelper.chatTabsHolder?.GetChild(1).gameObject);
                            break;
        
                        case TelevisionWindowType.Options:
                            if (gamepadNavHelper.chatTabsHolder)
                                GamepadNav.Instance.SetSelected(gamepadNavHelper.chatTabsHolder?.GetChild(1).gameObject);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Dispatches on the lower-cased messageType: "s" is the player's message, "r" is the NPC's
        /// reply, "ch" is a localized system message, and any other type is silently ignored. Each
        /// case reapplies SetCanSendMessage with the owner flag for the sender.
        /// </summary>
        public void InstantiateMessage(NPC npcObj, Chat chat)
        {
            var chatOwner = UserDataHandler.IsOwner(chat.senderId, UserDataHandler.UserInfo);

            switch (chat.messageType.ToLower())
            {
                case "s":
                    var messageHandler = SpawnMessage(true, UserDataHandler.UserInfo.nickname, chat.chatId);
                    
                    messageHandler.SetMessage(chat.message, true);
                    messageHandler.SetContainer(0);
                    SetCanSendMessage(canSendMessage, chatOwner);
                    break;
            
                case "r":
                    messageHandler = SpawnMessage(false, "", chat.chatId);
                    
                    messageHandler.SetMessage(chat.message, true);
                    messageHandler.SetContainer(0);
                    messageHandler.SetNPCData(npcObj);
                    SetCanSendMessage(canSendMessage, chatOwner);
                    break;
                
                // For "ch", chat.message is a localization key under CHATSYSTEM, and the nickname
                // fills its {0} slot.
                case "ch":
                    var messageKey = chat.message;
                    var nickname = UserDataHandler.UserInfo.nickname;
                    
                    // For the nickname-approval key, the nickname is replaced by
                    // FormatHandler.GetNoobName for the user.
                    if (chat.message == "CHAT.NICKAPPROVE")
                        nickname = FormatHandler.GetNoobName(UserDataHandler.UserInfo);
                    
                    // Passed by ref, so both the nickname and the key used below may change here.
                    SwitchPlaceholderDetails(chat, ref nickname, ref messageKey);
                        
                    var systemMessage = SpawnSystemMessage(chat.chatId, chat.senderId, messageKey);
                    
                    systemMessage.SetMessage(string.Format(LocalizationGeneralHandler.GetLocalizedString("CHATSYSTEM", messageKey), nickname), false);
                    systemMessage.SetContainer(0);
                    SetCanSendMessage(canSendMessage, chatOwner);
                    
                    // When messageKey has become the name-result key while chat.message still
                    // holds a result code, the code chooses a suffix. SUCCESS gives none,
                    // ERROR_EMPTY and ERROR_OWNER each give a reason, and any other code leaves
                    // the text as it is.
                    if (messageKey == "CHAT.REQUESTNAMERESULT")
                    {
                        if (chat.message == "SUCCESS")
                            systemMessage.SetMessage(string.Format(systemMessage.messageText.text, ""), false);
                        else
                        {
                            switch (chat.message)
                            {
                                case "ERROR_EMPTY":
                                    systemMessage.messageText.text = string.Format(
                                        systemMessage.messageText.text, " - Nickname is empty.");
                                    break;
                                case "ERROR_OWNER":
                                    systemMessage.messageText.text = string.Format(
                                        systemMessage.messageText.text, " - Nickname is already in use.");
                                    break;
                            }
                        }
                    }
                    
                    break;
                
                default:
                    break;
            }
        }

        /// <summary>
        /// isMe picks the unflipped prefab and is also passed to SetMekName; every message is tied
        /// to the current npc.
        /// </summary>
        private NPCMessageHandler SpawnMessage(bool isMe, string sender, string chatId)
        {
            GameObject instance;
            
            if (isMe)
                instance = Instantiate<GameObject>(messagePrefab, messagesHolder);
            else
                instance = Instantiate<GameObject>(messageFlippedPrefab, messagesHolder);

            var messageHandler = instance.GetComponent<NPCMessageHandler>();
            
            messageHandler.SetSender(sender);
            messageHandler.SetMekName(isMe);
            messageHandler.encounteredNPC = npc;
            messageHandler.MetadataSetup(chatId, "", true);
            
            return messageHandler;
        }
        
        /// <summary>
        /// Some system keys also get interactive parts: the third nickname-approval message gets a
        /// button wired to SendNickname, and the two result keys open a text holder.
        /// </summary>
        private SystemMessageHandler SpawnSystemMessage(string chatId, string sender, string messageKey)
        {
            GameObject instance = Instantiate<GameObject>(systemMessagePrefab, messagesHolder);
            
            var systemMessageHandler = instance.GetComponent<SystemMessageHandler>();
            
            systemMessageHandler.SetMekName(false);
            systemMessageHandler.encounteredNPC = npc;
            systemMessageHandler.MetadataSetup(chatId, sender);

            switch (messageKey)
            {
                case "CHAT.NICKAPPROVE3":
                    systemMessageHandler.SetupButton(SendNickname);
                    break;
                case "CHAT.REQUESTNAMERESULT":
                    systemMessageHandler.EnableTextHolder();
                    break;
                case "CHAT.FEEDBACKRESULT":
                    systemMessageHandler.EnableTextHolder();
                    break;
            }
            
            return systemMessageHandler;
        }

        /// <summary>
        /// canSendMessage is true only when no response is pending and the input is not empty. The
        /// first call while the Canvas is enabled also reports the chat as opened, and
        /// sentOpenedEvent stops it from being reported again.
        /// </summary>
        public bool CanSend(int container)
        {
            canSendMessage = (!waitingOnResponse && messageToSend.text != "");

            if (!sentOpenedEvent && GetComponent<Canvas>().enabled)
            {
                Handlers.TelevisionHandlers.TelevisionWindowTracker.NpcChatOpened(npc.characterId);
                sentOpenedEvent = true;
            }
            
            return canSendMessage;
        }

        public void SendChatMessage()
        {
            if (!CanSend(0))
                return;
            
            // Sending a message to the tutorial NPC at step 2, once part two's character exists,
            // moves the tutorial to step 3, ends the dialog and saves that the chat was
            // encountered.
            if (NPCManager.IsTutorialNPC(npc) && TutorialManager.TutorialStep == 2 && TutorialManager.PartTwoCharacterCreated)
            {
                TutorialManager.TutorialStep = 3;
                npcManager.dialog.EndDialog();
                SaveFile.SaveItem<bool>("hasEncounteredChat", true);
            }
            
            // The text is copied before the input is cleared, because the request below needs it.
            var previousMessage = messageToSend.text;
            messageToSend.text = "";
            
            Handlers.TelevisionHandlers.TelevisionWindowTracker.NpcChatInteraction("Sent Message");
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("NPC Chat:Interactions:Message Sent", npc.characterId);

            npcManager.SendMessage(npc.characterId, new Chat
            {
                isMine = true,
                message = previousMessage,
                messageType = "s",
            }, response =>
            {
                if (!response.success)
                    MessageAPI.ShowErrorMessage(response.error);
            }, (e) =>
            {
                MessageAPI.ShowConnectionErrorHandler(e);
            });
            
            // Called after clearing the input, so this CanSend returns false and canSendMessage
            // stays false until the user types again.
            waitingOnResponse = false;
            CanSend(0);
        }

        /// <summary>
        /// Typing handler. When sending is not possible the locked screen is hidden; at exactly 255
        /// characters it pops up; a read-only input has its text wiped.
        /// </summary>
        public void OnTyping(int container)
        {
            if (!CanSend(0))
                GetComponentInChildren<ACTk.Scripts.UI.AppearUI>().HideLockedScreen();
            
            messageToSend.onValidateInput = null;
            
            if (messageToSend.text.Length == 255)
                GetComponentInChildren<ACTk.Scripts.UI.AppearUI>().PopupLockedScreen();
            
            if (messageToSend.readOnly)
                messageToSend.text = "";
        }

        /// <summary>
        /// Input read-only state and the send button follow canSend, and the end button follows
        /// chatOwner. The NPC chat's AllowedToSendMessage takes the canSendMessage field as it was
        /// last computed by CanSend.
        /// </summary>
        public void SetCanSendMessage(bool canSend, bool chatOwner)
        {
            messageToSend.readOnly = !canSend;
            buttonObj.interactable = canSend;
            endConversationButton.interactable = chatOwner;
            npc.encounteredChat.AllowedToSendMessage = canSendMessage;
        }

        public void SetWaitingOnNickname(bool waiting)
        {
            waitingOnNickname = waiting;
        }

        /// <summary>
        /// Closes the panel only while a nickname is still awaited; otherwise the call does
        /// nothing.
        /// </summary>
        public void EndConversation()
        {
            if (!waitingOnNickname)
                return;

            ClosePanel();
        }

        /// <summary>
        /// An empty nickname is ignored. Otherwise the text is sent as a Chat with only its message
        /// set.
        /// </summary>
        public void SendNickname()
        {
            if (nicknameInput.text == "")
            {
                return;
            }

            Handlers.TelevisionHandlers.TelevisionWindowTracker.NpcChatInteraction("Set Nickname");
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("NPC Chat:Interactions:Nickname Set", npc.characterId);
            
            npcManager.SendMessage(npc.characterId, new Chat
            {
                message = nicknameInput.text
            }, response =>
            {
                // On success the result is shown and the dialog ends. At tutorial step 18 the
                // tutorial moves to 19, the dialog drawer is set up again and the nickname
                // milestone is saved.
                if (response.success)
                {
                    ShowNicknameResult(true, null);
                    npcManager.dialog.EndDialog();
                    
                    if (TutorialManager.TutorialStepIs(18))
                    {
                        TutorialManager.TutorialStep = 19;
                        npcManager.dialog.EndDialog();
                        DialogDrawerHandler.Instance.Setup();
                        SaveFile.SaveItem<bool>("hasEncounteredChatNickname", true);
                    }

                    
                    GamepadNav.Instance.MoveToWindow();
                }
                else
                {
                    ShowNicknameResult(false, response.error);
                }
            }, (e) =>
            {
                // Connection failure: a generic modal whose confirm action re-enables the create
                // button.
                MessageAPI.ShowGenericMessageModal("Something went wrong at our end, please try again later.", true, EnableCreateNicknameButton);
            });
        }

        /// <summary>
        /// Success relabels the button, hides the nickname form and moves focus. Failure relabels
        /// the button to "Try Again?", adds a result system message with a reason suffix, and opens
        /// a modal whose listener re-enables the create button. Exceptions are only logged, with
        /// their message.
        /// </summary>
        public void ShowNicknameResult(bool success, string error)
        {
            try
            {
                if (success)
                {
                    createNicknameButton.transform.GetChild(0).GetComponent<TMP_Text>().text = "Sent!";
                    container.gameObject.SetActive(false);
                    GamepadNav.Instance.SetSelected(container.gameObject?.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(1).GetChild(1).GetChild(9).GetChild(0).gameObject);
                }
                else
                {
                    createNicknameButton.transform.GetChild(0).GetComponent<TMP_Text>().text = "Try Again?";

                    var spawnedMessage =
                        SpawnSystemMessage(UserDataHandler.UserInfo.chatId, npc.characterId, "CHAT.REQUESTNAMERESULT");

                    // Default text with an empty suffix, used for error codes other than the two
                    // named below.
                    var message = string.Format(spawnedMessage.messageText.text, "");
                    
                    switch (error)
                    {
                        case "ERROR_EMPTY":
                            message = string.Format(spawnedMessage.messageText.text,
                                " - Nickname is empty.");
                            break;
                        case "ERROR_OWNER":
                            message = string.Format(spawnedMessage.messageText.text,
                                " - Nickname is already in use.");
                            break;
                    }
                    
                    spawnedMessage.SetMessage(message, false);

                    UnityEvent reenable = new UnityEvent();
                    reenable.AddListener(EnableCreateNicknameButton);
                    MessageAPI.ShowGenericMessageModal(message + "<br><br>Try again?", false, reenable);
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
            }
        }

        /// <summary>
        /// Empty feedback is ignored. The form's first child is hidden and the loading overlay
        /// shown, and both callbacks end with ResetFeedbackPanel, so the form returns on success,
        /// error or connection failure alike.
        /// </summary>
        public void SendFeedback()
        {
            if (feedbackInput.text == "")
                return;

            feedbackPanel.transform.GetChild(0).gameObject.SetActive(false);
            
            loadingPanel.SetActive(true);
            blocker.SetActive(true);

            Handlers.TelevisionHandlers.TelevisionWindowTracker.NpcChatInteraction("Sent Feedback");
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("NPC Chat:Interactions:Feedback Sent", npc.characterId);
            
            // Sent with its type as the string name of ChatMessageType.SendFeedbackRequest; the
            // feedback carries the player id, NPC id, text and the client's current version.
            npcManager.SendMessage(npc.characterId, new Chat
            {
                chatId = UserDataHandler.UserInfo.chatId,
                senderId = npc.characterId,
                message = "CHAT.SENDFEEDBACK",
                messageType = ChatMessageType.SendFeedbackRequest.ToString(),
                feedback = new Feedback
                {
                    playerId = UserDataHandler.CurrentAccount.id,
                    npcId = npc.characterId,
                    feedbackMessage = feedbackInput.text,
                    versionNumber = VersionControl.CurrentVersion
                }
            }, response =>
            {
                if (response.success)
                {
                    ShowFeedbackResult(true, null);
                }
                else
                {
                    ShowFeedbackResult(false, response.error);
                }
                
                ResetFeedbackPanel();
            }, (e) =>
            {
                MessageAPI.ShowGenericMessageModal("Something went wrong at our end, please try again later.", true, EnableCreateNicknameButton);
                
                ResetFeedbackPanel();
            });
        }

        private void ResetFeedbackPanel()
        {
            feedbackPanel.transform.GetChild(0).gameObject.SetActive(true);
            
            loadingPanel.SetActive(false);
            blocker.SetActive(false);
        }

        /// <summary>
        /// Mirrors ShowNicknameResult for feedback: success hides the input and focuses a fixed
        /// descendant of the feedback panel, and failure only names ERROR_EMPTY before offering a
        /// retry modal.
        /// </summary>
        public void ShowFeedbackResult(bool success, string error)
        {
            try
            {
                if (success)
                {
                    feedbackSendButton.transform.GetChild(0).GetComponent<TMP_Text>().text = "Sent!";
                    feedbackInput.gameObject.SetActive(false);
                    GamepadNav.Instance.SetSelected(feedbackPanel.gameObject.transform.GetChild(0).GetChild(1).GetChild(10).GetChild(0).gameObject);
                }
                else
                {
                    feedbackSendButton.transform.GetChild(0).GetComponent<TMP_Text>().text = "Try Again?";

                    var spawnedMessage =
                        SpawnSystemMessage(UserDataHandler.UserInfo.chatId, npc.characterId,
                            "CHAT.FEEDBACKRESULT");

                    var message = string.Format(spawnedMessage.messageText.text, "");

                    switch (error)
                    {
                        case "ERROR_EMPTY":
                            message = string.Format(spawnedMessage.messageText.text,
                                " - Feedback cannot be empty.");
                            break;
                    }

                    spawnedMessage.SetMessage(message, false);

                    UnityEvent reenable = new UnityEvent();
                    reenable.AddListener(EnableFeedbackSendButton);
                    MessageAPI.ShowGenericMessageModal(message + "<br><br>Try again?", false, reenable);
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
            }
        }

        /// <summary>
        /// Starts the 0.5-second window that Update counts down and during which SetContainerActive
        /// returns early.
        /// </summary>
        private void SetMouseClicked()
        {
            mouseClicked = true;
            mouseClickTimer = 0;
        }

        /// <summary>
        /// Setup looks up the "RStick" action in the "Controls" map, subscribes RStickMoved and
        /// sets the 0.15-second step delay; teardown clears the action, so Update returns early.
        /// </summary>
        private void SetupGamepadNavigation(bool setup)
        {
            if (setup)
            {
                rStickAction = GamepadNavHelper.InputActions.FindActionMap("Controls").FindAction("RStick");
                rStickAction.performed += context => RStickMoved();
                navCooldown = 0.15f;
            }
            else
            {
                rStickAction = null;
                navCooldown = 0;
            }
        }

        /// <summary>
        /// Enables or disables the stick action only when its state differs, and does nothing when
        /// it has not been looked up.
        /// </summary>
        private void EnableNavigation(bool enabled)
        {
            if (enabled)
            {
                if (rStickAction != null && !rStickAction.enabled)
                    rStickAction.Enable();
            }
            else if (rStickAction != null)
            {
                if (rStickAction.enabled)
                    rStickAction.Disable();
            }
        }

        /// <summary>
        /// Builds explicit gamepad navigation for whichever of three views is active: the nickname
        /// form, the options list (when feedback is hidden), or the feedback form. Navigation is a
        /// struct, so each assignment to a button stores a copy, and later edits to chatTabNav do
        /// not affect buttons that already received it.
        /// </summary>
        private void SetupChatNavigation()
        {
            var chatTabsHolder = GamepadNavHelper.Instance.chatTabsHolder;
            
            var chatTabNav = new Navigation();
            chatTabNav.mode = Navigation.Mode.Explicit;
            
            if (container.gameObject.activeInHierarchy)
            {
                var chatTabOptions = ContainerManager.containers[2].container.transform.GetChild(0).GetChild(0)
                    .GetChild(0).GetChild(0).GetChild(0).GetChild(1).GetChild(1);

                // Button 8 navigates up and right to the button at option 10, and button 9's first
                // child gets left and right targets with no up target.
                chatTabNav.selectOnUp =
                    chatTabOptions.GetChild(10).GetChild(0).GetComponent<Button>();
                chatTabNav.selectOnRight =
                    chatTabOptions.GetChild(10).GetChild(0).GetComponent<Button>();
                
                chatTabOptions.GetChild(8).GetComponent<Button>().navigation = chatTabNav;

                chatTabNav.selectOnLeft =
                    chatTabOptions.GetChild(9).GetChild(0).GetComponent<Button>();
                chatTabNav.selectOnRight =
                    chatTabOptions.GetChild(9).GetChild(1).GetComponent<Button>();

                chatTabNav.selectOnUp = null;
                
                chatTabOptions.GetChild(9).GetChild(0).GetComponent<Button>().navigation = chatTabNav;
            }
            else if (!feedbackPanel.activeInHierarchy)
            {
                // Removes the localized "Version" label from the last child's text, leaving only
                // the version suffix.
                var versionText = LocalizationGeneralHandler.GetLocalizedString("OPTIONS", "OPTIONS.VERSION");
                var versionObj = chatTabsHolder.GetChild(1).GetChild(0).GetChild(0);
                versionText = versionObj.GetChild(versionObj.childCount - 1).GetComponent<TelevisionTMPLocalization>().text.Replace(versionText, "");
                
                // A suffix containing "CUCUMBER" is rebuilt as "CB." plus the current version,
                // with ".PATCH" added when the old text had it.
                if (versionText.Contains("CUCUMBER"))
                {
                    if (versionText.Contains("PATCH"))
                        versionText = "CB." + VersionControl.CurrentVersion + ".PATCH";
                    else
                        versionText = "CB." + VersionControl.CurrentVersion;
                }

                // Relabels options 0 to 9 from the localization key "OPTIONS." plus each button's
                // object name; the VersionInfo entry also gets the version text appended.
                for (int i = 0; i < 10; i++)
                {
                    var chatOption = chatTabsHolder.GetChild(1).GetChild(1).GetChild(i).GetComponent<Button>();

                    var optionText = LocalizationGeneralHandler.GetLocalizedString("OPTIONS", "OPTIONS." + chatOption.name);

                    if (chatOption.name == "VersionInfo")
                    {
                        optionText += versionText;
                    }
                    
                    chatOption.transform.GetChild(0).GetComponent<TelevisionTMPLocalization>().text = optionText;
                }

                // The patch-notes button at index 10 navigates up to option 9's first child and
                // right to its second.
                var patchNotesButton = chatTabsHolder.GetChild(1).GetChild(1).GetChild(10).GetChild(0).GetComponent<Button>();
                var patchNav = new Navigation();
                patchNav.mode = Navigation.Mode.Explicit;
                patchNav.selectOnUp = chatTabsHolder.GetChild(1).GetChild(1).GetChild(9).GetChild(0).GetComponent<Button>();
                patchNav.selectOnRight = chatTabsHolder.GetChild(1).GetChild(1).GetChild(9).GetChild(1).GetComponent<Button>();
                patchNotesButton.navigation = patchNav;
            }
            else
            {
                var feedbackHolders = feedbackPanel.gameObject.transform.GetChild(0).GetChild(1);
                
                var nicknameHolder = feedbackHolders.GetChild(1).GetChild(9).GetChild(0).GetComponent<Button>();
                var feedbackHolder = feedbackHolders.GetChild(1).GetChild(10).GetChild(0).GetComponent<Button>();
                
                var navigation = new Navigation();
                navigation.mode = Navigation.Mode.Explicit;

                // The nickname and feedback buttons share one navigation: left and right both go
                // to the feedback button, up goes to the first chat tab, and down is cleared.
                navigation.selectOnLeft = feedbackHolder;
                navigation.selectOnRight = feedbackHolder;
                navigation.selectOnUp = chatTabsHolder.GetChild(0).GetChild(0).GetComponent<Button>();
                navigation.selectOnDown = null;

                nicknameHolder.navigation = navigation;
                feedbackHolder.navigation = navigation;
            }
        }

        /// <summary>
        /// Forwards to SetContainerActive, so the click lock and tab rules apply here too.
        /// </summary>
        private void SwitchCurrentTab(int index)
        {
            SetContainerActive(index);
        }

        /// <summary>
        /// Setup takes the ScrollRect from messagesHolder's parent; teardown clears the reference.
        /// </summary>
        private void SetupChatScroll(bool setup)
        {
            if (setup)
            {
                chatScrollRect = messagesHolder.parent.GetComponent<UnityEngine.UI.ScrollRect>();
            }
            else
            {
                chatScrollRect = null;
            }
        }

        /// <summary>
        /// Returns when there is no scroll rect or when the Mask on its first grandchild is
        /// disabled.
        /// </summary>
        private void RStickMoved()
        {
            if (chatScrollRect == null || !chatScrollRect.transform.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Mask>().enabled)
                return;
        }
    }
}
