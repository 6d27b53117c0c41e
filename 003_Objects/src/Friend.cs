using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Friend : MonoBehaviour
{
    public enum RequestStatus
    {
        ADD,
        WAITING,
        ADDED,
    }

    [SerializeField] public TextMeshProUGUI nameTextObj;
    [SerializeField] public TextMeshProUGUI metaDataObj;
    [SerializeField] public Image statusSymbol;
    [SerializeField] public Sprite friendSprite;
    [SerializeField] public MainUIButtonHandler joinButton;
    [SerializeField] public MainUIButtonHandler denyJoinButton;
    [SerializeField] public MainUIButtonHandler denyInviteButton;
    [SerializeField] public MainUIButtonHandler requestButton;
    [SerializeField] public MainUIButtonHandler[] InviteButton;
    [SerializeField] public MainUIButtonHandler Accept;
    [SerializeField] public MainUIButtonHandler Reject;
    [SerializeField] public MainUIButtonHandler Add;
    [SerializeField] public MainUIButtonHandler[] Block;
    [SerializeField] public GameObject[] ChatButton;
    [SerializeField] public GameObject GiftButton;
    [SerializeField] public Image ChatImages;
    [SerializeField] public Image ChatNotificationImage;
    [SerializeField] public GameObject Waiting;
    [SerializeField] public Image[] Delete;
    [SerializeField] public Image Note;
    [SerializeField] public Image Gift;
    [SerializeField] public GameObject AcceptFriendGroup;
    [SerializeField] public GameObject FriendStateAcceptJoin;
    [SerializeField] public GameObject FriendStateRequestJoin;
    [SerializeField] public GameObject FriendStateDND;
    [SerializeField] public GameObject NotAFriendYet;
    [SerializeField] public TextMeshProUGUI LastActivity;
    [NonSerialized] public string friendId;
    
    private Objects.FriendData _tempFriendData;
    private string number;
    
    private int LocalStatus;
    private int AllowStatus;
    public bool recentlyPlayed;
    private bool newFriend;
    private long newFriendWaitTime;
    private long nowOffset;
    private bool shouldUpdateStatus = true;
    [SerializeField] private List<Selectable> allSelectables; // for navigating friend row with controller (chat buttons)
    
    private RequestStatus currentRequestStatus = RequestStatus.ADD;
    [SerializeField] private Image giftImage;
    [SerializeField] private Sprite originalGiftSprite;
    [SerializeField] private Sprite noGiftSprite;

    /// <summary>The friend's presence as last read: -1 unknown, 0 offline, 1 online, 2 in a game, 3 not to be disturbed.</summary>
    public int GetLocalStatus()
    {
        return LocalStatus;
    }

    /// <summary>The friend's data: the row's own when it was given one, else the friend list's entry for the friend.</summary>
    private Objects.FriendData FriendDataRef
    {
        get => _tempFriendData ?? (Velnodex.Friends.FriendManager.Instance != null ? Velnodex.Friends.FriendManager.Instance.friendsList?.friends?.Find(f => f.friendId == friendId) : null);
        set => _tempFriendData = value;
    }

    /// <summary>A friend's row shows its note; one that isn't a friend yet says so.</summary>
    public void UpdateTranslations(bool isFriend)
    {
        if (NotAFriendYet != null) NotAFriendYet.SetActive(!isFriend);
        if (isFriend && Note != null) UpdateNoteColor();
    }

    /// <summary>The row of a friend in the list: its name, presence and buttons from the friend list's entry.</summary>
    public void Init(string friendId, bool shouldAllowStatusUpdateOverride = true, bool isMain = false)
    {
        this.friendId = friendId;
        shouldUpdateStatus = shouldAllowStatusUpdateOverride;
        Objects.FriendData data = FriendDataRef;
        LocalStatus = data != null ? data.status : -1;
        AllowStatus = data != null ? data.allowState : -1;
        nameTextObj.text = data?.cachedDisplayName ?? friendId;
        UpdateTranslations(data != null);
        if (data != null && isMain)
        {
            AllowFriend(true);
            SetNewFriend(data.friendedAt, nowOffset);
        }
        UpdateFriendButtons();
    }

    public void Init(string fbId, string name, string number, string nickname, RequestStatus requestStaus = RequestStatus.ADD)
    {
        friendId = fbId;
        nameTextObj.text = name;
        LocalStatus = -1;
        AllowStatus = -1;

        currentRequestStatus = requestStaus;
        UpdateAddButtons(requestStaus);
    }

    public void Init(Objects.FriendData friendData)
    {
        LocalStatus = -1;
        AllowStatus = -1;
        
        FriendDataRef = friendData;
    }

    public void Init(Objects.FriendRequest friendData, bool pending = false)
    {
        LocalStatus = -1;
        AllowStatus = -1;
        
        // A request sent by the current user is stored under its recipient, and a received request
        // under its sender, so friendId always names the other person.
        bool isReceived = friendData.from != GameBootstrap.currentFirebaseUser.UserId;
        
        if (isReceived) friendId = friendData.from;
        if(!isReceived) friendId = friendData.to;
    }

    public void OnEnable()
    {
        if (shouldUpdateStatus && !string.IsNullOrEmpty(friendId)) UpdateFriendButtons();
    }

    public string GetTagName()
    {
        return FriendDataRef?.cachedDisplayName;
    }

    /// <summary>The invite buttons show while the player is in a game and the friend is online, not in one and not busy.</summary>
    public void AllowSendInvite()
    {
        bool canInvite = Photon.Pun.PhotonNetwork.InRoom && LocalStatus == 1 && AllowStatus != 0;
        foreach (MainUIButtonHandler invite in InviteButton) invite.gameObject.SetActive(canInvite);
    }

    /// <summary>
    /// Takes effect only while the status is not locked. The target id is stored on
    /// UnlockController before the token refresh starts.
    /// </summary>
    public void Invite(string friendId)
    {
        if (!GameBootstrap.status.isLocked)
        {
            UnlockController.FriendId = friendId;
            var payload = new RefreshUnlocksPayload
            {
               unlockToken = GameBootstrap.status.token,
               targets = new[]{friendId}
            };
            StartCoroutine(APICaller.RefreshUnlockToken(payload));
        }
    }
    
    public void ShowAddButtons()
    {
        Add.gameObject.SetActive(true);
        AcceptFriendGroup.SetActive(false);
        Waiting.SetActive(false);
    }

    /// <summary>A friend request received: accept and reject show.</summary>
    public void ShowRequestButtons()
    {
        Add.gameObject.SetActive(false);
        AcceptFriendGroup.SetActive(true);
        Waiting.SetActive(false);
    }

    public void RemoveButtons()
    {
        Add.gameObject.SetActive(false);
        AcceptFriendGroup.SetActive(false);
        Waiting.SetActive(false);
    }

    public void ChatNotification(bool notification = true)
    {
        ChatNotificationImage.gameObject.SetActive(notification);
    }

    /// <summary>
    /// Passing false changes nothing. Passing true hides the accept and add controls and shows the
    /// chat, gift and delete controls.
    /// </summary>
    public void AllowFriend(bool status)
    {
        if (status)
        {
            transform.Find("FriendStateAcceptFriends").gameObject.SetActive(false);
            Add.gameObject.SetActive(false);
            foreach (var button in ChatButton)
            {
                button.SetActive(true);
                // Every ChatButton entry needs a MainUIButtonHandler, or this line throws.
                button.GetComponent<MainUIButtonHandler>().targetGraphics.enabled = true;
            }
            GiftButton.SetActive(true);
            // Reading Delete[0] throws if the array is empty.
            Debug.LogWarning($"[Buttons Debug] {Delete[0]}");
            foreach (var delete in Delete)
            {
                delete.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>Asks first, then removes the friend (on the services backend and from the list) and its row.</summary>
    public void DeleteFriend()
    {
        Handlers.CommonHandlers.UIHandlers.GlobalPanelsHandler.Instance.OpenPromptPanel("REMOVE FRIEND", $"Remove {nameTextObj.text} from your friends?",
            "Remove", () =>
            {
                FriendCall("removeFriend");
                Velnodex.Friends.FriendManager.Instance?.friendsList?.friends?.RemoveAll(f => f.friendId == friendId);
                Destroy(gameObject);
            }, "Cancel", null);
    }

    /// <summary>Sends the friend request; the row waits for the answer.</summary>
    public void AddFriend()
    {
        if (currentRequestStatus != RequestStatus.ADD) return;
        FriendCall("addFriend");
        UpdateAddButtons(RequestStatus.WAITING);
    }

    /// <summary>Blocks the user (the block button of the index pressed): its row goes.</summary>
    public void BlockFriend(int index)
    {
        if (index < 0 || index >= Block.Length) return;
        Block[index].gameObject.SetActive(false);
        FriendCall("blockUser");
        Velnodex.Friends.FriendManager.Instance?.friendsList?.friends?.RemoveAll(f => f.friendId == friendId);
        Destroy(gameObject);
    }

    /// <summary>Opens the note's field; the note typed is kept on the friend's data and shown.</summary>
    public void AddNote()
    {
        TMP_InputField field = Note.GetComponentInChildren<TMP_InputField>(true);
        if (field == null) return;
        field.gameObject.SetActive(true);
        field.text = FriendDataRef?.note ?? string.Empty;
        field.onEndEdit.RemoveAllListeners();
        field.onEndEdit.AddListener(note =>
        {
            if (FriendDataRef is Objects.FriendData data) data.note = note;
            field.gameObject.SetActive(false);
            UpdateNote(note);
        });
    }

    /// <summary>
    /// Sizes and styles the note box. An empty or null note keeps the current size and shows the
    /// localized placeholder in bold grey.
    /// </summary>
    public void UpdateNote(string note)
    {
        var noteRect = Note.GetComponent<RectTransform>();
        // For a 10 character note the width is min(10*19.7, 315) = 197. The length over 19 is
        // rounded up before scaling, so the height is 19 for 1 to 19 characters and 38 for 20 to 38
        // characters.
        noteRect.sizeDelta = new Vector2(
            string.IsNullOrEmpty(note) ? noteRect.sizeDelta.x : Math.Min(note.Length*19.7f, 315), 
            string.IsNullOrEmpty(note) ? noteRect.sizeDelta.y : Mathf.CeilToInt(note.Length / 19f) * 19);
                
        Debug.Log("UpdateNote: " + note);
        var noteText = Note.GetComponentInChildren<TextMeshProUGUI>(true);
        noteText.fontStyle = string.IsNullOrEmpty(note) ? FontStyles.Bold : FontStyles.Normal;
        noteText.fontSize = string.IsNullOrEmpty(note) ? 8 : 10;
        noteText.color = string.IsNullOrEmpty(note) ? new Color(.569f, .569f, .569f) : new Color(0f, .282f, .608f);
        // Throws if the translations table has no "ADD_NOTE" entry.
        noteText.text = string.IsNullOrEmpty(note) ? GameBootstrap.Instance.localization.translations["ADD_NOTE"] : note;
        
        // The width is set again from the text's preferred width plus 70, clamped to 140..475.
        // This overrides the width from the first resize and keeps its height.
        var r = Note.GetComponent<RectTransform>();
        r.sizeDelta = new Vector2(Mathf.Clamp(LayoutUtility.GetPreferredWidth(noteText.rectTransform) + 70, 140, 475), r.sizeDelta.y);
    }

    /// <summary>
    /// Applies the same styling as UpdateNote without resizing, reading the note from the friend
    /// data. A missing note takes the placeholder path.
    /// </summary>
    public void UpdateNoteColor()
    {
        var note = FriendDataRef?.note;
        
        var noteText = Note.GetComponentInChildren<TextMeshProUGUI>(true);
        noteText.fontStyle = string.IsNullOrEmpty(note) ? FontStyles.Bold : FontStyles.Normal;
        noteText.fontSize = string.IsNullOrEmpty(note) ? 8 : 10;
        noteText.color = string.IsNullOrEmpty(note) ? new Color(.569f, .569f, .569f) : new Color(0f, .282f, .608f);
        noteText.text = string.IsNullOrEmpty(note) ? GameBootstrap.Instance.localization.translations["ADD_NOTE"] : note;
    }

    /// <summary>Opens the gifting panel for the friend; a new friend waits first (the friendship timer says how long).</summary>
    public void GiftToFriend()
    {
        if (newFriend && newFriendWaitTime - Now() > 0)
        {
            FriendshipTimerPanelHandler timer = FindObjectOfType<FriendshipTimerPanelHandler>(true);
            if (timer == null) return;
            timer.SetFriend(this);
            timer.SetWaitTimeInMs(newFriendWaitTime - Now());
            timer.gameObject.SetActive(true);
            return;
        }
        Handlers.MenuSceneHandlers.GiftingPanelHandler gifting = FindObjectOfType<Handlers.MenuSceneHandlers.GiftingPanelHandler>(true);
        if (gifting == null) return;
        gifting.gameObject.SetActive(true);
        gifting.OpenPanel(friendId, nameTextObj.text);
    }

    public void UpdateAddButtons()
    {
        UpdateAddButtons(currentRequestStatus);
    }

    /// <summary>Add shows until the request is sent, then the wait; once accepted, the friend's buttons.</summary>
    public void UpdateAddButtons(RequestStatus requestStatus)
    {
        currentRequestStatus = requestStatus;
        Add.gameObject.SetActive(requestStatus == RequestStatus.ADD);
        Waiting.SetActive(requestStatus == RequestStatus.WAITING);
        if (requestStatus == RequestStatus.ADDED) AllowFriend(true);
    }

    public bool UpdateStatus(bool forceUpdate = false)
    {
        return forceUpdate;
    }

    /// <summary>
    /// The row's buttons from the friend's presence: join (or ask to join) a friend in a game, the busy mark, the
    /// invite buttons, and the gift button's picture (dimmed while a new friend waits).
    /// </summary>
    public void UpdateFriendButtons()
    {
        Objects.FriendData data = FriendDataRef;
        if (data != null)
        {
            LocalStatus = data.status;
            AllowStatus = data.allowState;
        }
        bool inGame = LocalStatus == 2 && !string.IsNullOrEmpty(data?.metadata?.roomCode);
        bool mayJoin = inGame && !data.metadata.denyRoomJoin;
        joinButton.gameObject.SetActive(mayJoin);
        requestButton.gameObject.SetActive(inGame && !mayJoin);
        if (FriendStateDND != null) FriendStateDND.SetActive(LocalStatus == 3);
        if (statusSymbol != null) statusSymbol.color = LocalStatus switch { 1 => Color.green, 2 => Color.cyan, 3 => Color.red, _ => Color.grey };
        if (metaDataObj != null) metaDataObj.text = inGame ? data.metadata.mapName : string.Empty;
        if (giftImage != null) giftImage.sprite = newFriend && newFriendWaitTime - Now() > 0 ? noGiftSprite : originalGiftSprite;
        AllowSendInvite();
    }

    public void DisableLastActivityText()
    {
        LastActivity.text = "";
    }

    /// <summary>Joins the friend's game: the session is fetched, then the friend's room is joined.</summary>
    public void JoinFriend()
    {
        string roomCode = FriendDataRef?.metadata?.roomCode;
        if (string.IsNullOrEmpty(roomCode) || FriendDataRef.metadata.denyRoomJoin) return;
        StartCoroutine(JoinFriendThenRoom(roomCode));
    }

    private IEnumerator JoinFriendThenRoom(string roomCode)
    {
        yield return JoinFriendGameCoroutine();
        Photon.Pun.PhotonNetwork.JoinRoom(roomCode);
    }

    /// <summary>Turns the friend's request to join the player's game down.</summary>
    public void DenyJoinGame()
    {
        FriendCall("denyJoinRequest");
        Velnodex.Friends.FriendManager.Instance?.friendsList?.joinRequests?.RemoveAll(r => r.sender == friendId);
        FriendStateRequestJoin.SetActive(false);
        denyJoinButton.gameObject.SetActive(false);
    }

    private IEnumerator JoinFriendGameCoroutine()
    {
        yield return StartCoroutine(APICaller.GetSession(result =>
        {
            Debug.Log("Join: JoinTransitionHandler");
        }));
    }
    
    public void JoinGame()
    {
        Debug.Log("friend accept request join " +friendId);
        if (!GameBootstrap.status.isLocked)
        {
            UnlockController.FriendId = friendId;
            var payload = new RefreshUnlocksPayload
            {
               unlockToken = GameBootstrap.status.token,
               targets = new[]{friendId},
            };
            StartCoroutine(APICaller.RefreshUnlockToken(payload));
        }
    }
    
    /// <summary>Turns the friend's invite to its game down.</summary>
    public void DenyInviteToGame()
    {
        FriendCall("denyInvite");
        FriendStateAcceptJoin.SetActive(false);
        denyInviteButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Unlike Invite and JoinGame, this sends the refresh without checking the lock state and
    /// without setting UnlockController.FriendId.
    /// </summary>
    public void SendInviteToGame()
    {
        var payload = new RefreshUnlocksPayload
        {
           unlockToken = GameBootstrap.status.token,
           targets = new[]{friendId},
        };
        StartCoroutine(APICaller.RefreshUnlockToken(payload));
    }
    
    public void InviteToGame()
    {
        UnlockController.FriendId = friendId;
        StartCoroutine(APICaller.FriendredInvite(()=>
        {
        }));
    }
    
    public void RequestToJoinGame()
    {
        UnlockController.FriendId = friendId;
        StartCoroutine(APICaller.FriendredRequest(()=>
        {
            Debug.Log("Friend request sent");
        }));
    }

    /// <summary>
    /// Builds controller navigation for this row: the chat buttons are chained left to right, then
    /// every active selectable from allSelectables is added with no explicit neighbours. Returns
    /// null when the row is destroyed, inactive or has no selectable list.
    /// </summary>
    public GamepadNavigationHelperCollection GetFriendRowNav()
    {
        // "this == null" uses Unity's overloaded equality, so it is true for a destroyed row even
        // while the C# reference remains.
        if (this == null || !gameObject.activeInHierarchy || allSelectables == null)
            return null;

        GamepadNavigationHelperCollection navHelper = new GamepadNavigationHelperCollection(new List<GamepadNavigationHelper>());
        // Only the first entry of ChatButton is searched, and it must be set in the inspector or
        // indexing throws.
        Selectable[] chatSelectables = ChatButton[0].GetComponentsInChildren<Selectable>();
        
        // enclose up chat buttons, prevent navigating outside of the presence component with controller buttons
        for (int i = 0; i < chatSelectables.Length; i++)
        {
            Selectable navEntry = chatSelectables[i];

            // The parent of each chat selectable is switched on here, so asking for navigation can
            // make hidden chat buttons visible.
            navEntry.transform.parent.gameObject.SetActive(true);
            
            // The ends of the chain get null neighbours. With three buttons, the first has only
            // right, the middle has both, and the last has only left.
            navHelper.chainHelpers.Add(new GamepadNavigationHelper
            {
                selectable = navEntry,
                right = i < chatSelectables.Length - 1 ? chatSelectables[i+1] : null,
                left = i > 0 ? chatSelectables[i-1] : null
            });
        }
        
        foreach (var selectable in allSelectables)
        {
            // Inactive selectables are skipped so the controller cannot land on a hidden button.
            if (!selectable.gameObject.activeInHierarchy)
                continue;

            navHelper.chainHelpers.Add(new GamepadNavigationHelper
            {
                selectable = selectable,
            });
        }

        return navHelper;
    }

    /// <summary>Opens the chat with the friend; its new-message mark goes.</summary>
    public void OpenChat()
    {
        ChatNotification(false);
        Handlers.CommonHandlers.FriendChatPanelHandler chat = FindObjectOfType<Handlers.CommonHandlers.FriendChatPanelHandler>(true);
        if (chat == null) return;
        chat.gameObject.SetActive(true);
        chat.OpenPanel(friendId);
    }

    /// <summary>
    /// A friendship counts from friendedAt (server time, in ms; the server's clock is nowOffset ms ahead of this
    /// machine's): until then the friend is new and gifts wait.
    /// </summary>
    public void SetNewFriend(long friendedAt, long nowOffset)
    {
        this.nowOffset = nowOffset;
        newFriendWaitTime = friendedAt;
        newFriend = friendedAt - Now() > 0;
        if (giftImage != null) giftImage.sprite = newFriend ? noGiftSprite : originalGiftSprite;
    }

    /// <summary>The server's time now, in ms.</summary>
    private long Now() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + nowOffset;

    /// <summary>A friend call on the services backend (none is made without its client).</summary>
    private void FriendCall(string operation)
    {
        UnlockController.FriendId = friendId;
        ServicesManager.client?.FriendCall(operation, friendId);
    }

    public void SetOldFriend()
    {
        this.newFriend = false;
    }
}
