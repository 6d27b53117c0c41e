/*
 * A lobby slot for one player: it shows the name or an animated "..." placeholder, a colour badge
 * once the player's role is decided, a spectator icon, and ready state read from the parent
 * panel's group chat. Start wires pointer events so hovering shows the current mode label on the
 * parent panel, and pressing opens a swap-request chat for this slot's player that closes again on
 * release. Initialize should run before UpdateState or the hover handlers, because they read
 * parentPanel.
 */
using Managers.GameManagers;
using System;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;
using TMPro;

using Handlers.GameHandlers.PlayerHandlers;
using Handlers.VisualsHandlers.Widgets;

using Photon.Pun;

using UniRx;

using Firebase;

using Newtonsoft.Json;
public partial class TLCTeamHandler : MonoBehaviour
{
    public TLCTeamsPanelHandler parentPanel;
    [SerializeField] private TextMeshProUGUI playerName;
    [SerializeField] private Image gooseColor;
    [SerializeField] private GameObject unReadyPanel;
    [SerializeField] private GameObject unReadyImage;
    [SerializeField] private GameObject spectatorImage;

    [HideInInspector] public int teamId;
    /// <summary>
    /// An empty string marks an empty slot.
    /// </summary>
    [HideInInspector] public string playerId;

    [SerializeField] private UnityEngine.EventSystems.EventTrigger eventTrigger;
    /// <summary>
    /// Entries are added only when this object also has a Button, and eventTrigger must then be
    /// assigned. Enter and exit toggle the mode label, while down and up open and close the swap
    /// chat, so the chat stays open only while the pointer is held.
    /// </summary>
    private void Start()
    {
        if (GetComponent<Button>() != null)
        {
            UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData> f1 = new UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData>(ShowPlayingModeText);
            UnityEngine.EventSystems.EventTrigger.Entry ent1 = new UnityEngine.EventSystems.EventTrigger.Entry();
            ent1.eventID = UnityEngine.EventSystems.EventTriggerType.PointerEnter;
            ent1.callback.AddListener(f1);

            UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData> f2 = new UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData>(HidePlayingModeText);
            UnityEngine.EventSystems.EventTrigger.Entry ent2 = new UnityEngine.EventSystems.EventTrigger.Entry();
            ent2.eventID = UnityEngine.EventSystems.EventTriggerType.PointerExit;
            ent2.callback.AddListener(f2);

            UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData> f3 = new UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData>(OpenSwapRequestChat);
            UnityEngine.EventSystems.EventTrigger.Entry ent3 = new UnityEngine.EventSystems.EventTrigger.Entry();
            ent3.eventID = UnityEngine.EventSystems.EventTriggerType.PointerDown;
            ent3.callback.AddListener(f3);

            UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData> f4 = new UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData>(CloseSwapRequestChat);
            UnityEngine.EventSystems.EventTrigger.Entry ent4 = new UnityEngine.EventSystems.EventTrigger.Entry();
            ent4.eventID = UnityEngine.EventSystems.EventTriggerType.PointerUp;
            ent4.callback.AddListener(f4);

            eventTrigger.triggers.Add(ent1);
            eventTrigger.triggers.Add(ent2);
            eventTrigger.triggers.Add(ent3);
            eventTrigger.triggers.Add(ent4);
        }
    }

    public void UpdateState()
    {
        // The badge's parent is shown only for a player known to the GameManager whose role is
        // decided.
        gooseColor.transform.parent.gameObject.SetActive(GameManager.Instance.players.ContainsKey(playerId) ? GameManager.Instance.players[playerId].isRoleDecided : false);
        // The name is shown for a filled slot, and an empty slot shows the "..." placeholder.
        playerName.gameObject.SetActive(playerId != "" || playerName.text.Contains("..."));

        // Example: with a ready map of {"a": true}, player "a" hides the unready panel and shows
        // the image, and {"a": false} shows both. A player missing from the map, or an empty slot,
        // takes the else branch: panel shown, image hidden.
        if (playerId != "" && MultiplayerManager.Instance.Chat.groupChats[parentPanel.chatChannelId].getWhoReadyUp() != null && MultiplayerManager.Instance.Chat.groupChats[parentPanel.chatChannelId].getWhoReadyUp().ContainsKey(playerId))
        {
            unReadyPanel.SetActive((MultiplayerManager.Instance.Chat.groupChats[parentPanel.chatChannelId].getWhoReadyUp().ContainsKey(playerId) ? !MultiplayerManager.Instance.Chat.groupChats[parentPanel.chatChannelId].getWhoReadyUp()[playerId] : true));
            unReadyImage.SetActive(MultiplayerManager.Instance.Chat.groupChats[parentPanel.chatChannelId].getWhoReadyUp().ContainsKey(playerId));
        }

        else
        {
            unReadyPanel.SetActive(true);
            unReadyImage.SetActive(false);
        }
    }

    /// <summary>
    /// Stores the panel and team id, then lets SetPlayer fill in the visuals.
    /// </summary>
    public void Initialize(int teamId, string playerId, TLCTeamsPanelHandler parentPanel, string playerNameStr = "")
    {
        this.parentPanel = parentPanel;
        this.teamId = teamId;

        SetPlayer(playerId, playerNameStr);
    }

    public void SetPlayer(string playerId, string playerNameStr = "")
    {
        // The badge is hidden for an empty id and then recomputed for any id. The spectator icon
        // changes only for ids the GameManager knows, so otherwise it keeps its previous state.
        if (playerId == string.Empty)
        {
            gooseColor.transform.parent.gameObject.SetActive(false);

            StopAllCoroutines();
        }

        gooseColor.transform.parent.gameObject.SetActive(GameManager.Instance.players.ContainsKey(playerId) ? GameManager.Instance.players[playerId].isRoleDecided : false);

        if (GameManager.Instance.players.ContainsKey(playerId))
            SetState(GameManager.Instance.players[playerId]);

        this.playerId = playerId;


        // The local player's id shows the Photon nickname and any other id shows the given name;
        // both get an extra crown sprite line while the emoji powerup is active. An empty id shows
        // "...".
        playerName.text = playerId != ""
            ? playerId == MultiplayerManager.Instance.PhotonClient.GetMyPlayerID() ?
            PhotonNetwork.LocalPlayer.NickName + (EmojiPowerupHandler.isEmojiPowerupActive ? "\n<size=20> <sprite name=\"crown\"> <size=30>" : "") :
            playerNameStr + (EmojiPowerupHandler.isEmojiPowerupActive ? "\n<size=20> <sprite name=\"crown\"> <size=30>" : "")
            : "...";

        // Stopping before starting keeps repeated calls from stacking ellipsis animations, and a
        // filled slot is left with none.
        StopAllCoroutines();

        if (playerName.text == "...")
        {
            StartCoroutine(UITools.DoElipsesNEW(playerName));
        }
    }

    public void SetTeam(int teamId)
    {
        // Changes only the stored id; nothing on screen is refreshed.
        this.teamId = teamId;
    }

    private void SetState(PlayerController player)
    {
        // Only the Spectator state shows the spectator icon; every other state hides it.
        switch (player.state)
        {
            case PlayerState.Spectator:
                spectatorImage.SetActive(true);
                break;
            default:
                spectatorImage.SetActive(false);
                break;
        }
    }

    private void ShowPlayingModeText(UnityEngine.EventSystems.BaseEventData a)
    {
        // A teamNumber of 2 or 3 picks its own label, and any other value picks the hunt label.
        // The label goes into pokeText's name before its shadow and outline are enabled.
        parentPanel.pokeText.name =
                parentPanel.teamNumber == 2 ? "Currently Playing Squad Versus" :
                parentPanel.teamNumber == 3 ? "Currently Playing Escape TLC" :
                "Currently Playing Hunt The Squad";
        parentPanel.pokeText.GetComponent<UnityEngine.UI.Shadow>().enabled = true;
        parentPanel.pokeText.GetComponent<UnityEngine.UI.Outline>().enabled = true;
    }

    private void HidePlayingModeText(UnityEngine.EventSystems.BaseEventData a)
    {
        // Only the effects are turned off; the name set on hover stays.
        parentPanel.pokeText.GetComponent<UnityEngine.UI.Shadow>().enabled = false;
        parentPanel.pokeText.GetComponent<UnityEngine.UI.Outline>().enabled = false;
    }

    private void OpenSwapRequestChat(UnityEngine.EventSystems.BaseEventData data)
    {
        // The channel key is built from this slot's player id, so an empty slot uses the bare
        // prefix. DontThinkOfMethod is called with the key before any groupChats lookup; the chat
        // is then reloaded, its hold button is set to Vote with held time reset to zero, and it is
        // opened.
        MultiplayerManager.Instance.Chat.DontThinkOfMethod("tlcChannelSwapRequests." + playerId);
        MultiplayerManager.Instance.Chat.groupChats["tlcChannelSwapRequests." + playerId].ToggleForceReloadChat();
        MultiplayerManager.Instance.Chat.groupChats["tlcChannelSwapRequests." + playerId].GetComponent<HoldButtonPanelHandler>().buttonType = HoldButtonTypes.Vote;
        MultiplayerManager.Instance.Chat.groupChats["tlcChannelSwapRequests." + playerId].GetComponent<HoldButtonPanelHandler>().secondsHeld = 0;
        MultiplayerManager.Instance.Chat.groupChats["tlcChannelSwapRequests." + playerId].OpenChat();
    }

    private void CloseSwapRequestChat(UnityEngine.EventSystems.BaseEventData data)
    {
        // Uses the player id at release time, so if the slot's player changed while the pointer
        // was held, a different channel is closed.
        MultiplayerManager.Instance.Chat.groupChats["tlcChannelSwapRequests." + playerId].CloseChat();
    }
}
