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

    public int GetLocalStatus()
    {
        return -1;
    }

    private Objects.FriendData FriendDataRef
    {
        get => null;
        set => _tempFriendData = value;
    }

    public void UpdateTranslations(bool isFriend)
    {
    }

    public void Init(string friendId, bool shouldAllowStatusUpdateOverride = true, bool isMain = false)
    {
    }

    public void Init(string fbId, string name, string number, string nickname, RequestStatus requestStaus = RequestStatus.ADD)
    {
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
    }

    public string GetTagName()
    {
        return FriendDataRef?.cachedDisplayName;
    }

    public void AllowSendInvite()
    {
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
    }

    public void ShowRequestButtons()
    {
    }

    public void RemoveButtons()
    {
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

    public void DeleteFriend()
    {
    }

    public void AddFriend()
    {
    }

    public void BlockFriend(int index)
    {
    }

    public void AddNote()
    {
    }

    /// <summary>
    /// Sizes and styles the note box. An empty or null note keeps the current size and shows the
    /// localized placeholder in bold grey.
    /// </summary>
    public void UpdateNote(string note)
    {
        var noteRect = Note.GetComponent<RectTransform>();
        // For a 10 character note the width is min(10*19.7, 315) = 197. Integer division happens
        // before the ceiling, so the height is 0 for notes under 19 characters and 19 for 19 to 37
        // characters.
        noteRect.sizeDelta = new Vector2(
            string.IsNullOrEmpty(note) ? noteRect.sizeDelta.x : Math.Min(note.Length*19.7f, 315), 
            string.IsNullOrEmpty(note) ? noteRect.sizeDelta.y : Mathf.CeilToInt(note.Length / 19) * 19);
                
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

    public void GiftToFriend()
    {
    }

    public void UpdateAddButtons()
    {
    }

    public void UpdateAddButtons(RequestStatus requestStatus)
    {
    }

    public bool UpdateStatus(bool forceUpdate = false)
    {
        return forceUpdate;
    }

    public void UpdateFriendButtons()
    {
    }

    public void DisableLastActivityText()
    {
        LastActivity.text = "";
    }

    public void JoinFriend()
    {
    }

    public void DenyJoinGame()
    {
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
    
    public void DenyInviteToGame()
    {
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
        StartCoroutine(APICaller.FriendredInvite(()=>
        {
        }));
    }
    
    public void RequestToJoinGame()
    {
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

    public void OpenChat()
    {
    }

    public void SetNewFriend(long friendedAt, long nowOffset)
    {
    }

    public void SetOldFriend()
    {
        this.newFriend = false;
    }
}
