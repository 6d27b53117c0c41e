using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

namespace Handlers.ChatHandlers
{
    /// <summary>The local player as the NPC chats know them: the chat id, the nickname and the messages last loaded.</summary>
    [Serializable]
    public class ChatUserInfo
    {
        /// <summary>The player's id in the chats (the id of its messages).</summary>
        public string userId;

        public string chatId;

        public string nickname;

        /// <summary>Whether the player is a game master (who sees hidden messages and may always write).</summary>
        public bool isGM;

        /// <summary>The messages of the chat last loaded, the latest first.</summary>
        public List<Chat> searchedChatMessages = new List<Chat>();
    }

    /// <summary>The account the player is signed in with.</summary>
    [Serializable]
    public class ChatAccount
    {
        public string id;
    }

    /// <summary>The local player's data of the NPC chats.</summary>
    public static class UserDataHandler
    {
        public static ChatUserInfo UserInfo { get; set; } = new ChatUserInfo
        {
            userId = SystemInfo.deviceUniqueIdentifier,
            chatId = SystemInfo.deviceUniqueIdentifier
        };

        public static ChatAccount CurrentAccount => new ChatAccount { id = UserInfo.userId };

        public static bool IsGM() => UserInfo != null && UserInfo.isGM;

        /// <summary>Whether the sender of a message is the player.</summary>
        public static bool IsOwner(string senderId, ChatUserInfo userInfo) =>
            userInfo != null && !string.IsNullOrEmpty(senderId) && senderId == userInfo.userId;
    }

    /// <summary>The answer to a chat request.</summary>
    [Serializable]
    public class MessagesResponse
    {
        public bool success;

        /// <summary>The error code when it failed (ERROR_EMPTY, ERROR_OWNER...).</summary>
        public string error;
    }

    /// <summary>A player's feedback on an NPC.</summary>
    [Serializable]
    public class Feedback
    {
        public string playerId;

        public string npcId;

        public string feedbackMessage;

        public string versionNumber;
    }

    /// <summary>The game's messages to the player, shown in the popup of the scene.</summary>
    public static class MessageAPI
    {
        private static GenericPopupHandler Popup => UnityEngine.Object.FindObjectOfType<GenericPopupHandler>(true);

        /// <summary>Shows the message (as an error when isError) with an OK button that runs the callback.</summary>
        public static void ShowGenericMessageModal(string message, bool isError, UnityAction onOk)
        {
            if (isError)
                Debug.LogWarning(message);
            GenericPopupHandler popup = Popup;
            if (popup == null)
            {
                onOk?.Invoke();
                return;
            }
            popup.SetupPrompt(isError ? "Error" : "Message", message, "OK", onOk);
        }

        public static void ShowGenericMessageModal(string message, bool isError, UnityEvent onOk) =>
            ShowGenericMessageModal(message, isError, onOk != null ? onOk.Invoke : (UnityAction)null);

        /// <summary>Tells the player the server could not be reached.</summary>
        public static void ShowConnectionErrorHandler(Exception error)
        {
            Debug.LogException(error ?? new Exception("Connection error"));
            ShowGenericMessageModal("Could not connect. Please check your connection and try again.", true, (UnityAction)null);
        }

        /// <summary>Shows the error the server answered.</summary>
        public static void ShowErrorMessage(string error) =>
            ShowGenericMessageModal(string.IsNullOrEmpty(error) ? "Something went wrong." : error, true, (UnityAction)null);
    }

    /// <summary>The gamepad's selection: the object selected, and the window it goes back to.</summary>
    public class GamepadNav
    {
        public static GamepadNav Instance { get; } = new GamepadNav();

        /// <summary>The window the selection goes back to (the one last selected in).</summary>
        public Transform CurrentWindow { get; set; }

        public void SetSelected(GameObject selected)
        {
            if (EventSystem.current == null)
                return;
            EventSystem.current.SetSelectedGameObject(selected);
        }

        /// <summary>Selects the first interactable button of the window (nothing when there is none).</summary>
        public void MoveToWindow()
        {
            if (CurrentWindow == null)
                return;
            foreach (Selectable selectable in CurrentWindow.GetComponentsInChildren<Selectable>())
            {
                if (selectable.interactable && selectable.gameObject.activeInHierarchy)
                {
                    SetSelected(selectable.gameObject);
                    return;
                }
            }
        }
    }

    /// <summary>The event system of the scene, as the chats read it.</summary>
    public class EventSystemHandler
    {
        public static EventSystemHandler Instance { get; } = new EventSystemHandler();

        /// <summary>The object selected (null when none is).</summary>
        public GameObject selected => EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
    }

    /// <summary>Colours the graphic of a selectable while the gamepad has it selected.</summary>
    public class SelectedColorHandler : MonoBehaviour
    {
        [SerializeField] private Graphic target;
        [SerializeField] private Color selectedColor = Color.white;

        public void NavigationSelect()
        {
            Graphic graphic = target != null ? target : GetComponent<Graphic>();
            if (graphic != null)
                graphic.color = selectedColor;
        }
    }

    /// <summary>The windows of the television (the chat's screen).</summary>
    public enum TelevisionWindowType
    {
        Chat,
        Options
    }

    /// <summary>The window of the television shown.</summary>
    public static class WindowsHandler
    {
        public static TelevisionWindowType currentWindow = TelevisionWindowType.Chat;
    }

    /// <summary>
    /// The sprites of the resources by name (loaded from Resources/Sprites once, then kept), and
    /// the previews of the cosmetics.
    /// </summary>
    public static class ResourcesHandler
    {
        public class SpriteCache
        {
            private readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

            /// <summary>The sprite of the name (null when the resources have none).</summary>
            public Sprite this[string name]
            {
                get
                {
                    if (!sprites.TryGetValue(name, out Sprite sprite))
                        sprites[name] = sprite = Resources.Load<Sprite>("Sprites/" + name);
                    return sprite;
                }
            }
        }

        public static readonly SpriteCache Sprites = new SpriteCache();

        /// <summary>The preview of a cosmetic: the sprite of its game id under the folder of its type.</summary>
        public static Sprite GetUnlockablePreview(BaseUnlockablePrefabHandler.UnlockableType type, Objects.UnlockableInfo unlockable)
        {
            if (unlockable == null || string.IsNullOrEmpty(unlockable.gameUnlockableId))
                return null;
            return Sprites[type + "/" + unlockable.gameUnlockableId];
        }
    }

    /// <summary>How names are written in the chats.</summary>
    public static class FormatHandler
    {
        public static string GetUpperName(NPC npc) => npc?.name?.ToUpperInvariant() ?? string.Empty;

        /// <summary>The player's name in the chats: its nickname, or "Noob" while it has none.</summary>
        public static string GetNoobName(ChatUserInfo userInfo) =>
            userInfo == null || string.IsNullOrWhiteSpace(userInfo.nickname) ? "Noob" : userInfo.nickname;
    }

    /// <summary>The game's version.</summary>
    public static class VersionControl
    {
        public static string CurrentVersion => Application.version;
    }

    /// <summary>Values kept between sessions (in the player's prefs).</summary>
    public static class SaveFile
    {
        public static void SaveItem<T>(string key, T value)
        {
            switch (value)
            {
                case bool flag:
                    PlayerPrefs.SetInt(key, flag ? 1 : 0);
                    break;
                case int number:
                    PlayerPrefs.SetInt(key, number);
                    break;
                case float real:
                    PlayerPrefs.SetFloat(key, real);
                    break;
                default:
                    PlayerPrefs.SetString(key, value is string text ? text : JsonUtility.ToJson(value));
                    break;
            }
            PlayerPrefs.Save();
        }

        public static bool LoadBool(string key, bool fallback = false) =>
            PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) == 1 : fallback;
    }

    /// <summary>Small checks of the game's state.</summary>
    public static class HelperFunctions
    {
        /// <summary>Whether a DJ set is playing (its screen keeps the main canvas's first child hidden).</summary>
        public static bool DJPlaying;

        public static bool CurrentlyPlayingDJ() => DJPlaying;
    }

    /// <summary>The drawer of the NPCs' dialogs; Setup builds it again from the dialogs known.</summary>
    public class DialogDrawerHandler : MonoBehaviour
    {
        public static DialogDrawerHandler Instance { get; private set; }

        /// <summary>Raised when the drawer has been built again.</summary>
        public event Action OnSetup;

        private void Awake() => Instance = this;

        public void Setup() => OnSetup?.Invoke();
    }

    /// <summary>The player's actions on the interface.</summary>
    public static class Actions
    {
        /// <summary>Takes the focus off the selected object (a text field stops taking input).</summary>
        public static void LoseFocus()
        {
            if (EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(null);
        }
    }

    /// <summary>A localised text of the television: its text is the one of the text component beside it.</summary>
    public class TelevisionTMPLocalization : MonoBehaviour
    {
        [SerializeField] private TMP_Text target;

        private TMP_Text Target => target != null ? target : target = GetComponent<TMP_Text>();

        public string text
        {
            get => Target != null ? Target.text : string.Empty;
            set
            {
                if (Target != null)
                    Target.text = value;
            }
        }
    }
}
