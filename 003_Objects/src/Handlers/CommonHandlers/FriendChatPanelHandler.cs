/*
 * Runs the one-on-one friend chat panel. OpenPanel clears the previous conversation, loads the
 * friend's chat history from the database behind a loading screen, and spawns a message object for
 * each entry. SendChatMessage trims, filters, shows and sends new messages through SocialHandler.
 * Update drives three timers that the send path shares: a click debounce, a spam counter that
 * blocks sending, and a gamepad right-stick cooldown. While a gamepad is active, opening the panel
 * switches the right stick to stepping between a message's buttons and disables several other
 * gamepad actions until the panel closes.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Firebase.Auth;
using Handlers.CommonHandlers;
using Managers;
using Managers.PlayerManagers;
using Managers.SettingsManagers;
using Objects;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Utilities;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;
using Velnodex.Friends;

namespace Handlers.CommonHandlers
{
    public class FriendChatPanelHandler : MonoBehaviour
    {
        /// <summary>
        /// Number of messages trimmed from the local history at a time; the history is capped at
        /// four times this, so 60 entries.
        /// </summary>
        private const int MAX_FRIEND_MESSAGES = 15;
        private const int MAX_MESSAGE_LENGTH = 120;
        /// <summary>
        /// Colour forced onto the goose of any message whose sender is cached as deleted;
        /// DEFAULT_FRIEND_GOOSE_COLOR is what FriendGooseColor is reset to on each OpenPanel.
        /// </summary>
        public const int DEFAULT_GOOSE_COLOR = 7;
        public const int DEFAULT_FRIEND_GOOSE_COLOR = 0;
        
        /// <summary>
        /// Own messages use messagePrefab and everyone else's use messageFlippedPrefab;
        /// systemMessagePrefab only has its gamepad flag toggled here.
        /// </summary>
        [Separator("Prefabs")] public GameObject messagePrefab;
        public GameObject messageFlippedPrefab;
        public GameObject systemMessagePrefab;
        
        [Separator("Panel")]
        [SerializeField] private Animator panelAnimator;
        [SerializeField] private TMP_Text chatWithText;
        [SerializeField] private Transform messagesHolder;
        [SerializeField] private ModularUIButtonHandler sendButton;
        [SerializeField] private TMP_InputField messageToSend;
        [SerializeField] private TMP_Text placeholderText;
        
        [Separator("Gamepad")]
        [SerializeField]
        private GamepadNavHelper gamepadNavHelper;

        [SerializeField] private ScrollRect chatScrollRect;
        
        /// <summary>
        /// Right stick action, set only while gamepad navigation is set up; null turns off stick
        /// handling in Update.
        /// </summary>
        private InputAction rStickAction;
        
        /// <summary>
        /// Last stick direction read: -1 left, 0 none, 1 right.
        /// </summary>
        private int currentValue;
        /// <summary>
        /// Seconds to wait after a stick step before the next one is read; navTimer counts toward
        /// it while inCooldown is set.
        /// </summary>
        private float navCooldown = 0.3f;
        private float navTimer;
        private bool inCooldown;
        private float minNavValue = 0.4f; //the minimum value of the joystick for it to be considered a movement

        /// <summary>
        /// Applied to outgoing text in enumeration order, each key replaced by its value, so a
        /// later pair sees the output of earlier ones.
        /// </summary>
        private Dictionary<string, string> replacementDictionary = new Dictionary<string, string>();

        /// <summary>
        /// Rises by one per sent message and drains by one per second in Update; reaching 3 sets
        /// spamBlock, which clears only when the counter drains to 0.
        /// </summary>
        private float spamCounter;

        private bool spamBlock;
        private bool dndBlock;
        
        [NonSerialized] public String currentFriendId;
        /// <summary>
        /// Local copy of the loaded history; it stays null when the database returned no history,
        /// and then sent messages are not added to it.
        /// </summary>
        private List<FriendMessage> currentFriendMessages;
        
        [NonSerialized] public int GooseColor;
        [NonSerialized] public int FriendGooseColor;

        /// <summary>
        /// Click debounce state: a send while the button is highlighted or mouseClicked is set arms
        /// a 1.1 s timer, and Update flips mouseClicked back when the timer runs out.
        /// </summary>
        private ObscuredBool mouseClicked = false;
        private ObscuredFloat mouseClickTimer = 0;
        
        void Update()
        {
            // The send button light shows red whenever there is nothing to send or sending is
            // blocked, checked every frame.
            sendButton.light.color = (messageToSend.text.Length == 0 || 
                                      spamBlock || dndBlock) ? Color.red : Color.white;

            if (mouseClickTimer > 0)
            {
                mouseClickTimer -= Time.deltaTime;
                
                // Once the countdown crosses zero, mouseClicked is flipped back and the timer is
                // pinned to exactly 0, which SendChatMessage checks for.
                if (mouseClickTimer <= 0)
                {
                    SetMouseClicked();
                    mouseClickTimer = 0;
                }
            }

            if (spamCounter > 0f)
            {
                // Example: after three quick sends the counter is about 3 and spamBlock is set; it
                // drains to 0 about three seconds later and sending unblocks.
                spamCounter = Mathf.Max(0f, spamCounter - Time.deltaTime);

                if (spamCounter <= 0f)
                    spamBlock = false;
            }
            
            // Stick navigation only runs while a gamepad is in use and SetupGamepadNavigation has
            // stored the action.
            if(!gamepadNavHelper.gamepadActive || rStickAction is null) return;
            
            // After a step, the stick is ignored until 0.3 s have passed, so holding it does not
            // skip across several buttons in a row.
            if (inCooldown)
            {
                navTimer += Time.deltaTime;
                
                if(navTimer >= navCooldown)
                {
                    inCooldown = false;
                    navTimer = 0;
                }
                
                return; 
            }
                        
            RStickMoved();
        }

        public void OpenPanel(string friendId)
        {
            // Reopening the friend already shown does nothing; currentFriendId is reset on a load
            // error so that a retry goes through.
            if (currentFriendId == friendId)
                return;

            // Cleared first so that nothing from the previous conversation is used while the new
            // history loads.
            currentFriendId = null;
            currentFriendMessages = null;
            
            if (MenuManager.Instance.friendsPanel.activeSelf &&
                MenuManager.Instance.CurrentSelectedFriendItem != null)
            {
                MenuManager.Instance.CurrentSelectedFriendItem = null;
                MenuManager.Instance.friendsListHolder.DisableAllItemSelections();
            }

            // The holder stays in this state until UnhideObject runs in the success callback;
            // Unity's Destroy removes the old message objects at the end of the frame.
            messagesHolder.gameObject.AlwaysCompressObject();
            foreach (Transform oldMessage in messagesHolder)
                Destroy(oldMessage.gameObject);
            GooseColor = MenuManager.Instance.localGoosePrefab.GetComponent<GooseBase>().gooseColor;
            FriendGooseColor = DEFAULT_FRIEND_GOOSE_COLOR;
            
            // The send button starts disabled and unlit, and its light then follows its
            // interactable state; OnTyping turns the button on once typing starts.
            sendButton.SetInteractable(false);
            sendButton.highlighted = false;
            sendButton.OnInteractableChange += () => sendButton.light.gameObject.SetActive(sendButton.interactable);
            sendButton.light.gameObject.SetActive(false);
            
            chatWithText.text = "Chat with " + FriendManager.Instance.GetFriendNameByUserId(friendId);
            currentFriendId = friendId;
            
            // Database path of this user's chat history with the friend, built from the two user
            // ids.
            var path = "friends/" + AuthHandler.instance.GetUserID() + 
                       "/" + friendId + "/chatHistory";
            
            messageToSend.ActivateInputField();
            messageToSend.MoveTextEnd(false);
            
            panelAnimator.gameObject.SetActive(true);
            panelAnimator.SetTrigger("FadeIn");
            
            if (gamepadNavHelper.gamepadActive)
            {
                MenuManager.Instance.HideCursorSprite();
                SetupGamepadNavigation(true);
            }

            // Input is blocked behind the loading screen until the database call returns. On error
            // the loading screen and current friend are cleared, and the CanvasGroup stays non-interactable.
            LoadingScreenHelper.open = true;
            GetComponentInChildren<CanvasGroup>().interactable = false;

            NetworkRequester.Instance.CallSafe_DBGet(path,
            onSuccess: messages =>
            {
                // The database returns the text null when no history exists; then no messages are
                // made and currentFriendMessages stays null.
                if ((string) messages != "null")
                {
                    List<FriendMessage> friendMessages = Newtonsoft.Json.JsonConvert
                        .DeserializeObject<List<FriendMessage>>((string) messages);
                    currentFriendMessages = friendMessages;
                    
                    foreach (var message in friendMessages)
                        InstantiateMessage(message);
                }
                
                messagesHolder.gameObject.UnhideObject();
                chatScrollRect.StopMovement();
                // Stops any scroll momentum and jumps the ScrollRect to its bottom, a vertical
                // normalized position of 0.
                chatScrollRect.verticalNormalizedPosition = 0;
                
                LoadingScreenHelper.open = false;
                GetComponentInChildren<CanvasGroup>().interactable = true;
                
                SocialHandler.Instance.clearUnreadMessage(friendId);
            },
            onError: error =>
            {
                LoadingScreenHelper.open = false;
                // Clearing currentFriendId lets a later OpenPanel for the same friend retry
                // instead of returning early.
                currentFriendId = null;
                Debug.LogError(error);
            });
        }

        public void ClosePanel()
        {
            // currentFriendId and the messages stay as they are; the panel object is only
            // deactivated by AnimationEvent_DisablePanel.
            panelAnimator.SetTrigger("FadeOut");

            if (!gamepadNavHelper.gamepadActive) return;
            
            SetupGamepadNavigation(false);
            UnFocusInputField();
        }
        
        /// <summary>
        /// True only while the panel object is active and layer 0 is in the FadeIn state, so it
        /// reads false during FadeOut.
        /// </summary>
        public bool ChatWindowOpen()
        {
            return panelAnimator.gameObject.activeSelf &&
                   panelAnimator.GetCurrentAnimatorStateInfo(0).IsName("FadeIn");
        }
        
        public void AnimationEvent_PanelNonInteractable()
        {
        }

        /// <summary>
        /// Deactivates the panel; the cursor comes back and ShowOLThings runs only when
        /// MenuManager's gamepad helper, not this panel's, reports a gamepad.
        /// </summary>
        public void AnimationEvent_DisablePanel()
        {
            panelAnimator.gameObject.SetActive(false);

            if (!MenuManager.Instance.gamepadNavHelper.gamepadActive) return;
            
            MenuManager.Instance.ShowCursorSprite();
            MenuManager.Instance.ShowOLThings();
        }

        private void SetMouseClicked()
        {
            mouseClicked = !mouseClicked;
        }

        /// <summary>
        /// Listeners are cleared before adding, so SendChatMessage is registered at most once
        /// however often this is called.
        /// </summary>
        private void SetSendButtonInteractable(bool enabled)
        {
            sendButton.SetInteractable(enabled);
            sendButton.onClick.RemoveAllListeners();
            
            if(enabled)
                sendButton.onClick.AddListener(SendChatMessage);
        }
        
        public void SendChatMessage()
        {
            // Debounce: only sends started from a highlighted button or during a click window are
            // limited. Example: the first click arms the 1.1 s timer and sets mouseClicked; a
            // second click 0.5 s later sees a non-zero timer and returns; after 1.1 s Update
            // clears both.
            if (sendButton.highlighted || mouseClicked)
            {
                if (mouseClickTimer == 0)
                {
                    mouseClickTimer = 1.1f;
                    SetMouseClicked();
                }
                else
                    return;
            }

            String rawInput = messageToSend.text;
            var currentTime = TimeHelper.UnixTimeNowUTC();

            // Blocked sends are passed to SocialHandler flagged as blocked and the input is
            // cleared; they never touch spamCounter, so retrying does not extend the block.
            if (spamBlock || dndBlock)
            {
                SocialHandler.Instance.SendFriendEventMessage(currentFriendId, rawInput, currentTime, blocked: true);
                messageToSend.text = "";
                
                if (!gamepadNavHelper.gamepadActive)
                {
                    messageToSend.ActivateInputField();
                    messageToSend.Select();
                }

                return;
            }
            // The counter is raised before the check, so the third message within the drain window
            // is still sent and blocks the ones after it.
            spamCounter += 1f;

            if (spamCounter >= 3f)
                spamBlock = true;

            // Longer input is cut to its first 120 characters before filtering.
            if (rawInput.Length > MAX_MESSAGE_LENGTH)
                rawInput = rawInput.Substring(0, 120);
            
            var censoredText = rawInput;
            foreach (var replacement in replacementDictionary)
                censoredText = censoredText.Replace(replacement.Key, replacement.Value);
            
            var messageObject = SocialHandler.Instance.CreateFriendMessage(currentFriendId, censoredText, currentTime, 
                !AuthHandler.instance.IsGuest());
            
            // Guests neither cache the message locally nor send a notification, and !IsGuest is
            // also passed to CreateFriendMessage.
            if (!AuthHandler.instance.IsGuest() && currentFriendMessages is not null)
            {
                currentFriendMessages.Add(messageObject);
                // Example: adding the 61st message drops the oldest 15, leaving 46.
                if (currentFriendMessages.Count > MAX_FRIEND_MESSAGES * 4)
                    currentFriendMessages.RemoveRange(0, MAX_FRIEND_MESSAGES);                
            }
            
            // Shown locally first, then handed to SocialHandler to send.
            InstantiateMessage(messageObject);
            SocialHandler.Instance.SendFriendChatMessage(messageObject);

            if (!AuthHandler.instance.IsGuest())
                SocialHandler.Instance.SendFriendNotification(currentFriendId, censoredText);

            messageToSend.text = "";
            
            if (!gamepadNavHelper.gamepadActive)
            {
                messageToSend.ActivateInputField();
                messageToSend.Select();
            }
        }

        /// <summary>
        /// Activates the input and appends input to whatever text is already there, rather than
        /// replacing it.
        /// </summary>
        public void FocusInputField(string input)
        {
            messageToSend.ActivateInputField();
            messageToSend.Select();
            messageToSend.text += input;
        }

        public void UnFocusInputField()
        {
            messageToSend.DeactivateInputField();
        }

        /// <summary>
        /// Runs on each edit: it rewrites the placeholder and enables the send button; if sending
        /// is blocked, it replaces the placeholder with the reason and disables the button.
        /// </summary>
        public void OnTyping()
        {
            placeholderText.text = "Message "
                                   + FriendManager.Instance.GetFriendNameByUserId(currentFriendId);

            if (messageToSend.text.Length == 0)
            {
                SetSendButtonInteractable(true);
            }
            
            if (!CanSendChatMessage())
            {
                if (dndBlock)
                {
                    placeholderText.text = "Status is Do Not Disturb";
                    SetSendButtonInteractable(false);
                } else if (spamBlock)
                {
                    placeholderText.text = "You're sending messages too quickly";
                    SetSendButtonInteractable(false);
                }
            }
            else
            {
                SetSendButtonInteractable(true);
            }
        }

        private bool CanSendChatMessage()
        {
            return !spamBlock && !dndBlock;
        }

        /// <summary>
        /// Builds one chat row: own messages (senderId equal to the signed-in user id) use
        /// messagePrefab, all others use messageFlippedPrefab, and the sender name comes from
        /// SocialHandler's display name lookup.
        /// </summary>
        public void InstantiateMessage(FriendMessage message)
        {
            var messageObject = Instantiate(message.senderId == AuthHandler.instance.GetUserID() ? 
                messagePrefab : messageFlippedPrefab, messagesHolder);

            var script = messageObject.GetComponent<FriendMessageScript>();
            var goose = script.gooseObject.GetComponent<GooseBase>();

            var bName = SocialHandler.Instance.GetDisplayName(message.senderId);
            script.senderName.text = bName;
            script.messageText.text = message.content;
            
            // The animator's playback is stopped only when the new row is not the last child of
            // messagesHolder.
            if(messageObject.transform.GetSiblingIndex() < messagesHolder.childCount - 1)
                script.animator.StopPlayback();
            
            // The light effect plays only when IsVisibleFromBaseCamera reports the scroll rect as
            // not visible.
            if(!chatScrollRect.IsVisibleFromBaseCamera())
                script.light.Play();
            
            //gets manager's cache for deleted users
            if (FriendManager.Instance.CacheContainsDeletedUser(message.senderId))
            {
                // For a sender in the deleted-users cache, the display name and goose colour are
                // overwritten after the normal setup.
                script.senderName.text = "deleted";
                goose.gooseColor = DEFAULT_GOOSE_COLOR;
            }
        }

        /// <summary>
        /// Does nothing without an active gamepad. Setting up stores and enables the right stick,
        /// disables AnyControlButtonPressed on the left, down, right and menu gamepad actions, and
        /// turns the chat scroll's horizontal scrollbar off; tearing down drops the stick and
        /// re-enables those four actions.
        /// </summary>
        private void SetupGamepadNavigation(bool setup)
        {
            if (gamepadNavHelper.gamepadActive)
            {
                if (setup)
                {
                    rStickAction = GamepadHelper.Instance.inputActions.gamepad.rStick;
                    rStickAction.Enable();
                    GamepadHelper.Instance.inputActions.gamepad.left.AnyControlButtonPressed.Disable();
                    GamepadHelper.Instance.inputActions.gamepad.down.AnyControlButtonPressed.Disable();
                    GamepadHelper.Instance.inputActions.gamepad.right.AnyControlButtonPressed.Disable();
                    GamepadHelper.Instance.inputActions.gamepad.menu.AnyControlButtonPressed.Disable();

                    SetupChatScroll(false);
                }
                else
                {
                    rStickAction = null;
                    GamepadHelper.Instance.inputActions.gamepad.left.AnyControlButtonPressed.Enable();
                    GamepadHelper.Instance.inputActions.gamepad.down.AnyControlButtonPressed.Enable();
                    GamepadHelper.Instance.inputActions.gamepad.right.AnyControlButtonPressed.Enable();
                    GamepadHelper.Instance.inputActions.gamepad.menu.AnyControlButtonPressed.Enable();
                }
                // Every message row's gamepad flag is set to match, and so is the
                // systemMessagePrefab's.
                systemMessagePrefab.GetComponent<FriendMessageScript>().gamepadNavHelper.gamepadActive = setup;
                foreach (Transform messageObject in messagesHolder)
                    messageObject.GetComponent<FriendMessageScript>().gamepadNavHelper.gamepadActive = setup;
            }
        }

        private void SetupChatNavigation()
        {
            var keyboardNav = messageToSend.navigation;
            keyboardNav.mode = Navigation.Mode.Automatic;
            messageToSend.navigation = keyboardNav;
            
            var visibleMessageTransforms = new List<Transform>();
            
            foreach (Transform messageObject in messagesHolder)
            {
                if (messageObject.gameObject.activeInHierarchy && 
                    messageObject.GetComponent<FriendMessageScript>().type is 0)
                    visibleMessageTransforms.Add(messageObject);
            }

            if (visibleMessageTransforms.Count is 0)
                return;
            
            var scriptMessage = visibleMessageTransforms[0].GetComponent<FriendMessageScript>();
            var scriptMessagePrev = visibleMessageTransforms[^1].GetComponent<FriendMessageScript>();

            for (int i = 0; i < visibleMessageTransforms.Count; i++)
            {
                var script = visibleMessageTransforms[i].GetComponent<FriendMessageScript>();

                Navigation navigation;
                
                var nextIndex = i == visibleMessageTransforms.Count - 1 ? 0 : i + 1;
                var prevIndex = i == 0 ? visibleMessageTransforms.Count - 1 : i - 1;
                
                if (i == 0)
                {
                    scriptMessage.blockButton.navigation = new Navigation()
                    {
                        mode = Navigation.Mode.Explicit,
                        selectOnLeft = scriptMessagePrev.blockButton,
                        selectOnRight = scriptMessagePrev.reportButton
                    };
                    scriptMessage.reportButton.navigation = new Navigation()
                    {
                        mode = Navigation.Mode.Explicit,
                        selectOnLeft = scriptMessagePrev.reportButton,
                        selectOnRight = scriptMessagePrev.removeButton
                    };
                    scriptMessage.removeButton.navigation = new Navigation()
                    {
                        mode = Navigation.Mode.Explicit,
                        selectOnLeft = scriptMessagePrev.reportButton,
                        selectOnRight = scriptMessagePrev.removeButton
                    };
                }
                
                if (i == visibleMessageTransforms.Count - 1)
                {
                    scriptMessage.blockButton.navigation = new Navigation()
                    {
                        mode = Navigation.Mode.Explicit,
                        selectOnLeft = scriptMessagePrev.blockButton,
                        selectOnRight = scriptMessagePrev.reportButton
                    };
                    scriptMessage.reportButton.navigation = new Navigation()
                    {
                        mode = Navigation.Mode.Explicit,
                        selectOnLeft = scriptMessagePrev.reportButton,
                        selectOnRight = scriptMessagePrev.removeButton
                    };
                    scriptMessage.removeButton.navigation = new Navigation()
                    {
                        mode = Navigation.Mode.Explicit,
                        selectOnLeft = scriptMessagePrev.reportButton,
                        selectOnRight = scriptMessagePrev.removeButton
                    };
                }

                switch (script.type)
                {
                    case 0:
                        navigation = new Navigation
                        {
                            mode = Navigation.Mode.Explicit,
                            selectOnRight = visibleMessageTransforms[nextIndex].GetComponent<FriendMessageScript>().blockButton,
                            selectOnLeft = visibleMessageTransforms[prevIndex].GetComponent<FriendMessageScript>().removeButton
                        };
                        break;
                    case 1:
                    case 2:
                    case 3:
                        navigation = new Navigation
                        {
                            mode = Navigation.Mode.Explicit,
                            selectOnRight = visibleMessageTransforms[nextIndex].GetComponent<FriendMessageScript>().reportButton,
                            selectOnLeft = visibleMessageTransforms[prevIndex].GetComponent<FriendMessageScript>().blockButton
                        };
                        break;
                    default:
                        navigation = new Navigation
                        {
                            mode = Navigation.Mode.Explicit,
                            selectOnRight = visibleMessageTransforms[nextIndex].GetComponent<FriendMessageScript>().blockButton,
                            selectOnLeft = visibleMessageTransforms[prevIndex].GetComponent<FriendMessageScript>().removeButton
                        };
                        break;
                }
                
                if(visibleMessageTransforms.Count is not 1)
                    script.messageButton.navigation = navigation;
                else if(visibleMessageTransforms.Count is 1)
                    script.messageButton.navigation = new Navigation()
                        { mode = Navigation.Mode.Explicit };

                if (!script.animator.isActiveAndEnabled)
                    script.animator.Rebind();
                script.animator.enabled = true;
                script.animator.SetTrigger("Selected");
                script.animator.enabled = false;
                
            }
            
            EventSystem.current.SetSelectedGameObject(visibleMessageTransforms[^1].GetComponent<FriendMessageScript>().messageButton.gameObject);
        }

        private void SetupChatScroll(bool setup)
        {
            if (setup)
            {
                if (!chatScrollRect.horizontalScrollbarVisibility.Equals(ScrollRect.ScrollbarVisibility.Permanent))
                {
                    chatScrollRect.viewport = chatScrollRect.viewport.GetComponent<RectTransform>();
                    chatScrollRect.horizontal = true;
                    chatScrollRect.horizontalScrollbarVisibility = ScrollRect.ScrollbarVisibility.Permanent;
                    chatScrollRect.horizontalScrollbarSpacing = -55;
                }
            }
            else
            {
                // Restores the ScrollRect's first child as its viewport and turns horizontal
                // scrolling off.
                chatScrollRect.viewport =
                    chatScrollRect.transform.GetChild(0).GetComponent<RectTransform>();
                chatScrollRect.horizontal = false;
                chatScrollRect.horizontalScrollbarVisibility = ScrollRect.ScrollbarVisibility.Hidden;
            }
        }
        
        /// <summary>
        /// Reads the stick's x axis as one step: at or beyond ±0.4 it is 1 or -1, and anything
        /// inside is 0. Example: x = 0.3 gives 0 and nothing happens; x = -0.7 gives -1.
        /// </summary>
        private void RStickMoved() 
        {
            currentValue = 0;
            if (rStickAction.ReadValue<Vector2>().x >= minNavValue)
            {
                currentValue = 1;
            }
            else if (rStickAction.ReadValue<Vector2>().x <= -minNavValue)
            {
                currentValue = -1;
            }

            // While spam-blocked, the stick does nothing, even for moving between buttons.
            if (spamBlock)
                return;
            
            if (currentValue is not 0)
            {
                var currentlySelected = EventSystem.current.currentSelectedGameObject;

                // From the input field, a step leaves it and selects the message button of the
                // last active type-0 row after resetting every row's animator to Normal; with no
                // such row, the input is still unfocused and nothing is selected.
                if (messageToSend.isFocused)
                {
                    UnFocusInputField();
                    
                    var visibleMessageIndices = new List<int>();

                    foreach (Transform messageObject in messagesHolder)
                    {
                        if (messageObject.gameObject.activeInHierarchy &&
                            messageObject.GetComponent<FriendMessageScript>().type is 0)
                            visibleMessageIndices.Add(messageObject.GetSiblingIndex());
                    }
                    
                    if (visibleMessageIndices.Count is 0)
                        return;
                    
                    foreach (Transform messageObject in messagesHolder)
                    {
                        var script = messageObject.GetComponent<FriendMessageScript>();
                        // Each animator is rebound and triggered while enabled, then disabled
                        // again, so it stays disabled between steps.
                        script.animator.enabled = false;
                        script.animator.Rebind();
                        
                        script.animator.enabled = true;
                        script.animator.SetTrigger("Normal");
                        script.animator.enabled = false;
                    }
                    
                    // visibleMessageIndices holds sibling indices, so the last entry addresses the
                    // child directly through GetChild.
                    var secondLastSib = visibleMessageIndices[^1];
                    EventSystem.current.SetSelectedGameObject(messagesHolder
                        .GetChild(secondLastSib).GetComponent<FriendMessageScript>().messageButton.gameObject);
                    
                    chatScrollRect.verticalNormalizedPosition = 1f;
                    // A step taken from the input field also starts the cooldown.
                    inCooldown = true;
                    return;
                }
                
                // After that, the selected object must sit under a FriendMessageScript. Otherwise
                // nothing happens.
                if (currentlySelected == null)
                    return;
                var currentlySelectedMessage = currentlySelected.GetComponentInParent<FriendMessageScript>();
                if (currentlySelectedMessage == null)
                    return;
                // Right picks report on types 1 to 3 and block on the others; left picks block on
                // types 1 to 3 and remove on the others.
                switch (currentlySelectedMessage.type)
                {
                    case 0 when currentValue is 1:
                        EventSystem.current.SetSelectedGameObject(currentlySelectedMessage.blockButton.gameObject);
                        break;
                    case 0 when currentValue is -1:
                        EventSystem.current.SetSelectedGameObject(currentlySelectedMessage.removeButton.gameObject);
                        break;
                    case 1 when currentValue is 1:
                    case 2 when currentValue is 1:
                    case 3 when currentValue is 1:
                        EventSystem.current.SetSelectedGameObject(currentlySelectedMessage.reportButton.gameObject);
                        break;
                    case 1 when currentValue is -1:
                    case 2 when currentValue is -1:
                    case 3 when currentValue is -1:
                        EventSystem.current.SetSelectedGameObject(currentlySelectedMessage.blockButton.gameObject);
                        break;
                    default:
                        if (currentValue is 1)
                        {
                            EventSystem.current.SetSelectedGameObject(currentlySelectedMessage.blockButton.gameObject);
                        } else if (currentValue is - 1)
                        {
                            EventSystem.current.SetSelectedGameObject(currentlySelectedMessage.removeButton.gameObject);
                        }
                        break;
                }

                inCooldown = true;
            }
        }
    }
}
