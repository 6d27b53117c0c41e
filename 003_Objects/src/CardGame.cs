/*
 * Runs a table card game as a Unity component, either online over Photon or offline, keeping the
 * seats in players, their frames in frameDict and the cards shown on frames in frameCards. Awake
 * builds the seats and picks the local player. GenerateCards pairs seats with members, creates
 * cards and places frames on anchors. StartGame either rebuilds a shrunken roster or calls
 * SetState, which queues the next state and applies it from a ControllerManager timer coroutine.
 * FixedUpdate regenerates tokens and eases them onto their seat anchors, while Update refreshes
 * the seat state frames and the action arrow. Many panel and state methods call StopAllCoroutines
 * before starting their own timer, so a newer call cancels any earlier pending one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BestHTTP;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Vector3 = UnityEngine.Vector3;

public partial class CardGame : MonoBehaviour
{
    /// <summary>
    /// The numeric values matter: UpdateStateText subtracts one from them, Update passes (int)state
    /// to each state frame, and SetState compares (int)newState with a number derived from the
    /// actor, so inserting or reordering members shifts all three.
    /// </summary>
    public enum CardGameState
    {
        NotStarted,
        ChooseActions,
        ProcessSnitch,
        ProcessSteal,
        ProcessSurveillance,
        ProcessTrade,
        ProcessStash,
        ProcessFraming,
        ChooseAction,
        Trading,
        ReceiveSurveillanceCard
    }

    /// <summary>
    /// Cards shown by OpenStashPanel through OpenCardPanel with id "2". Awake creates it empty.
    /// </summary>
    [NonSerialized] internal List<Card> stash;

    /// <summary>
    /// One entry per seat, built in PhotonNetwork.PlayerList order with list position equal to each
    /// entry's index field, which frame keys and anchor rows rely on. StartGame may replace it with
    /// a filtered list.
    /// </summary>
    [NonSerialized] internal List<CardGamePlayer> players;
    /// <summary>
    /// Captured once in Awake from the Photon player count. GenerateCards and OpenCardPanel size
    /// their loops by it, and FixedUpdate deletes tokens whenever players.Count differs from it.
    /// </summary>
    private int playerCount;
    /// <summary>
    /// The applied state, changed by the SetState timer callback and by StopGame; _nextState holds
    /// the pending one.
    /// </summary>
    [NonSerialized] internal CardGameState state;
    [NonSerialized] internal CardGameLogic.ActionState actionState;
    [NonSerialized] internal bool isTrading;
    [NonSerialized] public CardGamePlayer localPlayer;
    /// <summary>
    /// False means FixedUpdate calls GenerateTokens on its next step. DeleteTokens clears it, and
    /// so does FixedUpdate while any seat lacks a current action.
    /// </summary>
    private bool generatedTokens;
    [NonSerialized] public int gameId;

    /// <summary>
    /// Offline, SetState refuses to advance while the local action is None and this count is below
    /// players.Count.
    /// </summary>
    [NonSerialized] internal int submittedActionCount = 0;

    [NonSerialized] internal CardGamePhoton photonHandler;
    [NonSerialized] internal CardGameLogic logicHandler;
    [SerializeField] private LoungeGamePanelHandler panelHandler;
    [SerializeField] internal GameObject startGame;
    [SerializeField] internal TextMeshPro stateText;
    [SerializeField] private Transform frameAnchors;
    [SerializeField] private Transform frameParent;
    [SerializeField] private CardGamePlayerFrame playerFramePrefab;
    [SerializeField] private GameObject cardMask;
    [SerializeField] private InGameCard cardPrefab;
    [SerializeField] private HorizontalLayoutGroup cardsParent;
    [SerializeField] private Transform bubbleParent;
    [SerializeField] private Transform tokenParent;
    [SerializeField] private Sprite tokenSprite;
    [SerializeField] internal CardGameWinScreen winScreen;
    [SerializeField] internal GameObject stealPanel;
    [SerializeField] private GameObject errorPanel;
    [SerializeField] private TextMeshPro errorText;
    [SerializeField] internal GameObject actionBubbles;
    [SerializeField] internal CardGameSoundHandler soundHandler;
    [SerializeField] internal GameObject arrow;
    [SerializeField] internal CardHelpMenuHandler helpMenu;
    [SerializeField] private TextMeshPro startingText;

    /// <summary>
    /// Receives the localized start text built in Awake, without the marker strings that are added
    /// to startingText.text.
    /// </summary>
    private string startingTextValue;

    private List<GameObject> frameCards;
    /// <summary>
    /// Localization keys, sent unchanged to the other clients when CsNetworkManager.steam is false.
    /// When it is set, the assembled text is sent instead.
    /// </summary>
    private string[] translatedStartText;
    
    // Key is playerId:colorId:index
    private Dictionary<string, CardGamePlayerFrame> frameDict;
    
    /// <summary>
    /// Absolute Time.time at which the pending state may apply. The SetState callback compares it
    /// with the CardGameState timer duration, and FixedUpdate resets it to zero once it has passed
    /// while the game is still NotStarted.
    /// </summary>
    private float _nextStateTime;
    /// <summary>
    /// State queued by SetState and assigned to state once the delay passes. UpdateStateText reads
    /// it before that happens.
    /// </summary>
    private CardGameState _nextState;
    /// <summary>
    /// Cleared by StopGame when the table resets.
    /// </summary>
    [NonSerialized] internal string duckId;
    /// <summary>
    /// Row n lists n child indices of frameAnchors, so rows cover 0 to 6 players and a higher count
    /// throws IndexOutOfRangeException. FixedUpdate takes row players.Count, while GenerateCards
    /// takes row playerCount - 1. With four players, FixedUpdate seats them on anchors 0, 2, 8 and
    /// 10, while GenerateCards draws from 1, 6 and 10.
    /// </summary>
    private readonly int[][] _anchorIndices =
    {
        new int[] { },
        new[] { 0 },
        new[] { 6, 2 },
        new[] { 1, 6, 10 },
        new[] { 0, 2, 8, 10 },
        new[] { 7, 2, 3, 10, 11 },
        new[] { 0, 3, 5, 8, 9, 11 }
    };

    /// <summary>
    /// Row k holds the layout for a seat holding k + 1 tokens, so 1 to 11 tokens are covered. Rows
    /// are often shorter than the token count they serve: three tokens use row 2, whose two entries
    /// give tokens the offsets 0, 1 and then 0 again.
    /// </summary>
    private readonly Vector2[][] _tokenOffsets =
    {
        new[] { new Vector2(7, 20) },
        new[] { new Vector2(-3f, 20), new Vector2(11, 45) },
        new[] { new Vector2(1f, 20), new Vector2(11, 45) },
        new[] { new Vector2(1f, 20), new Vector2(10, 45), new Vector2(-1, -22) },
        new[] { new Vector2(2, 20), new Vector2(9, 45), new Vector2(0, -22) },
        new[] { new Vector2(1, 20), new Vector2(9, 45), new Vector2(-2, -12), new Vector2(-8, -48) },
        new[] { new Vector2(1, 20), new Vector2(9, 45), new Vector2(-3, -12), new Vector2(-8, -48) },
        new[] { new Vector2(2, 13), new Vector2(11, 17), new Vector2(10, 45), new Vector2(0, -24), new Vector2(-6, -31) },
        new[] { new Vector2(1, 13), new Vector2(10, 17), new Vector2(9, 45), new Vector2(-1, -24), new Vector2(-8, -31) },
        new[] { new Vector2(1, 13), new Vector2(9, 17), new Vector2(8, 45), new Vector2(-2, -24), new Vector2(-9, -31) },
        new[]
        {
            new Vector2(1, 13), new Vector2(9, 17), new Vector2(8, 45), new Vector2(-6, -22), new Vector2(-10, -24),
            new Vector2(-8, -53)
        }
    };

    /// <summary>
    /// Controller focus helper used by OpenCardPanel and the gamepad navigation methods.
    /// </summary>
    [SerializeField] private GamepadNavHelper gamepadNavHelper;
    
    /// <summary>
    /// Creates the collections, the Photon and logic handlers, and one CardGamePlayer per Photon
    /// player. It finds the local player by user name and builds the localized start text when that
    /// player holds seat 0. On actor 1 it sends the start text, so every client shows the same
    /// value. Every other method here reads what this sets up.
    /// </summary>
    private void Awake()
    {

        stash = new List<Card>();
        players = new List<CardGamePlayer>();
        photonHandler = new CardGamePhoton(gameObject, this);
        logicHandler = gameObject.AddComponent<CardGameLogic>();
        translatedStartText = new[]
        {
            "card_game_text_start_1", "card_game_text_start_2", "card_game_text_select_2",
            "card_game_text_start_4"
        };
        frameCards = new List<GameObject>();
        frameDict = new Dictionary<string, CardGamePlayerFrame>();
        playerCount = PhotonNetwork.PlayerList.Length;


        for (var i = 0; i < playerCount; i++)
        {
            // A seat counts as online when the room holds actor number i + 1, so seat 0 pairs with
            // actor 1, seat 1 with actor 2, and so on. With no room, every seat starts offline.
            var isOnline = PhotonNetwork.CurrentRoom != null && PhotonNetwork.CurrentRoom.Players.ContainsKey(i + 1);

            // colorIndex -1 marks a seat with no colour yet. ShowFrameCards looks for such a seat
            // to borrow its frame, and GenerateCards either sets the real colour or resets it to
            // -1.
            var player = new CardGamePlayer
            {
                cardId = (ushort)i,
                index = i,
                hand = new List<Card>(),
                submittedActionList = new List<CardGameAction>(),
                characterMask = 0,
                neighbors = new List<CardGamePlayer>(),
                isOnline = isOnline,
                tokens = new List<CardGameToken>(),
                cardGame = this,
                currentAction = null,
                colorIndex = -1
            };

            players.Add(player);


            // Offline seats keep their default playerId and no local player is chosen, so Awake
            // returns early below.
            if (!CardGameVariables.online) continue;

            // A Photon player without a UserId is given the shared bot name, so several bots can
            // carry the same playerId.
            player.playerId = PhotonNetwork.PlayerList[i].UserId != null
                ? PhotonNetwork.PlayerList[i].UserId
                : CsNetworkManager.bot_name;

            // The first PlayerList entry whose UserId equals the local member's user name becomes
            // the local player. The null check keeps later matches from replacing it.
            if (localPlayer == null && PhotonNetwork.PlayerList[i].UserId != null &&
                PhotonNetwork.PlayerList[i].UserId ==
                CsNetworkManager.local_member_player.m_oPublicInfo.m_sUserName)
            {
                localPlayer = player;
                startingText.text = "";
                startingTextValue = "";

                // The localized start text is built only when the local player holds seat 0.
                if (i == 0)
                {
                    // Every locale pass, including skipped ones, first clears both strings. The
                    // text left afterwards therefore comes from the last locale in the list, and
                    // it is empty unless that locale is de or fr.
                    foreach (var service in LocalizationSettings.AvailableLocales.Locales)
                    {
                        var ident = service.Identifier.Code; 
                        startingText.text = "";
                        startingTextValue = "";
                        Debug.Log(ident);
                        if (ident != "de" && ident != "fr") continue;
                        // Only the two-letter codes de and fr reach this point. They are widened
                        // to de-DE and fr-FR so the CultureInfo and the culture checks below
                        // match.
                        if (ident == "fr") ident = "fr-FR";
                        if (ident == "de") ident = "de-DE";
                        var culture = new CultureInfo(ident, false);
                        var localizedText = IncidentDb.get_text("card_game_text_start_1", culture) + " " +
                                   IncidentDb.get_text("card_game_text_start_2", culture) + " ";
                        var i2 = 0;
                        // i2++ > 0 is false only for the first player, so start_3 is appended once
                        // per additional player: three players add it twice. It goes to
                        // startingText.text, not to localizedText.
                        foreach (var p in players)
                            if (players.Count > 0 && i2++ > 0)
                                startingText.text += IncidentDb.get_text("card_game_text_start_3", culture);

                        localizedText += IncidentDb.get_text("card_game_text_start_4", culture);
                        // The culture name picks the marker strings placed around the localized
                        // text. The result is laid out as marker, ':', localized text, marker,
                        // '_'.
                        if (culture.ToString() == "de-DE") startingText.text += "DEEEE";
                        else if (culture.ToString() == "fr-FR") startingText.text += "FFFF";
                        else startingText.text += "EEEE";
                        startingText.text += ":" + localizedText;
                        if (culture.ToString() == "de-DE") startingText.text += "DDDD";
                        else if (culture.ToString() == "fr-FR") startingText.text += "FFFF";
                        else startingText.text += "EN";
                        startingText.text += "_";
                        startingTextValue += localizedText;
                        Debug.Log(startingText.text + " " + startingTextValue);
                    }
                }
            }
        }

        // Send start text to server so client and other party will have the same value
        if (CardGameVariables.online && PhotonNetwork.LocalPlayer.ActorNumber == 1)
        {
            // With CsNetworkManager.steam set, the one assembled string is sent; otherwise the
            // four localization keys go out so each receiver translates them itself. The first
            // seat's playerId is sent along with it.
            var p = CsNetworkManager.steam
                ? new[] { startingText.text }
                : translatedStartText;

            photonHandler.SendStartText(p, players.First().playerId);
        }

        // Without a local player, actionState keeps its default value.
        if (localPlayer == null)
            return;

        actionState = CardGameLogic.ActionState.HandlingReception;
    }

    /// <summary>
    /// Animates the panel open, shows the start button only to an online host, and refreshes the
    /// seat frames. An online host in NotStarted then schedules a CardStart timer. Offline, opening
    /// during a running game closes the panel instead.
    /// </summary>
    private void OpenPanel()
    {
        // Each open cancels this component's earlier timers and panel animations, so only the
        // newest sequence continues.
        StopAllCoroutines();
        StartCoroutine(panelHandler.Open(1f));
        startGame.SetActive(CardGameVariables.online && localPlayer.isHost);
        ShowFrameCards();
        if (CardGameVariables.online)
        {
            if (localPlayer.isHost && state == CardGameState.NotStarted)
            {
                StopAllCoroutines();
                StartCoroutine(ControllerManager.TimerEnumerator(new Action(() =>
                {
                    Debug.Log("TIMER CALLED " +
                              ControllerManager.TimerDuration(ControllerManager.TimerTypes.CardGameStart)
                                  .ToString());
                    var cardGameStart =
                        ControllerManager.TimerDuration(ControllerManager.TimerTypes.CardGameStart)
                            ;
                    // Under 3 seconds, for example 1.2, OpenPanel runs again and re-arms the
                    // timer. At 3 or more, the start button is made non-interactive.
                    if (cardGameStart < 3.0)
                    {
                        OpenPanel();
                    }
                    else
                    {
                        Debug.Log("startgamefault");
                        startGame.GetComponentInChildren<SpriteButton>().Interactable(false);
                    }
                }), "CardStart"));
            }
        }
        else if (state != CardGameState.NotStarted)
        {
            ClosePanel();
        }
    }

    /// <summary>
    /// Returns the table to NotStarted: tokens, bubbles and seat cards are removed, the win screen
    /// and help menu are hidden, and the panel is closed. Because state is already NotStarted when
    /// ClosePanel runs, the close plays its sound with a 0.5 second delay.
    /// </summary>
    public void StopGame()
    {
        switch (state)
        {
            case CardGameState.NotStarted:
                break;
            // Deck counts are zeroed only for these states. ChooseAction, Trading and
            // ReceiveSurveillanceCard match no case and keep their deck counts.
            case CardGameState.ChooseActions or CardGameState.ProcessSnitch or CardGameState.ProcessSteal
                or CardGameState.ProcessSurveillance or CardGameState.ProcessTrade or CardGameState.ProcessStash
                or CardGameState.ProcessFraming:
                {
                    foreach (var cardGamePlayer in players)
                    {
                        cardGamePlayer.deckCount = 0;
                    }
                    break;
                }
        }

        state = CardGameState.NotStarted;
        duckId = null;
        DeleteTokens();
        foreach (var player in players) player.DeleteCards();

        DeleteTokens();
        winScreen.gameObject.SetActive(false);
        helpMenu.SetHelpMenu(false);
        ClosePanel();
    }

    /// <summary>
    /// Closes the panel at once when offline or once the CardGameEnd timer exceeds 3. Otherwise it
    /// hides the help menu and schedules a CardEnd timer, which closes the panel once the duration
    /// exceeds 3 and re-enables the start button when it does not. The close sound plays only when
    /// the game is already NotStarted.
    /// </summary>
    private void ClosePanel()
    {
        var soundDelay = 0.0f;

        if (state == CardGameState.NotStarted)
        {
            soundDelay = 0.5f;
            soundHandler.PlayOneShot(CardGameSoundHandler.Sound.Close);
        }

        if (!CardGameVariables.online || ControllerManager.TimerDuration(ControllerManager.TimerTypes.CardGameEnd) >
            3f)
        {
            // Offline, a running game is stopped first. StopGame calls back into ClosePanel, and
            // the StopAllCoroutines below then replaces that nested close with one using this
            // call's soundDelay of 0.
            if (!CardGameVariables.online && state != CardGameState.NotStarted) StopGame();
            StopAllCoroutines();
            StartCoroutine(panelHandler.Close(soundDelay));
        }
        else
        {
            helpMenu.SetHelpMenu(false);
            StopAllCoroutines();
            StartCoroutine(ControllerManager.TimerEnumerator(new Action(() =>
            {
                Debug.Log("TIMER CALLED " +
                          ControllerManager.TimerDuration(ControllerManager.TimerTypes.CardGameEnd).ToString());
                if (ControllerManager.TimerDuration(ControllerManager.TimerTypes.CardGameEnd) > 3.0)
                    ClosePanel();
                else
                    startGame.GetComponentInChildren<SpriteButton>().Interactable(true);
            }), "CardEnd"));
        }
    }

    /// <summary>
    /// Runs every physics step. It hides the starting text unless every seat frame is present and
    /// regenerates tokens when flagged. Then, by state, it scatters the host's lobby tokens, lays
    /// the running game's tokens out on their anchors, or clears tokens, frame cards and duck
    /// bodies.
    /// </summary>
    private void FixedUpdate()
    {
        // Online, this takes one frame per connected player, by index, from memberPlayers.
        // Offline, the single Player.Instance is added once per connected count.
        var frameList = new List<Frame>();
        var connectedCount = CsNetworkManager.steam
            ? CsNetworkManager.instance.no_of_players_connected()
            : PhotonNetwork.PlayerList.Length;
        for (var i = 0; i < connectedCount; i++)
        {
            var currFrame = CardGameVariables.online ? PlayerPhone.Instance.memberPlayers[i] : Player.Instance;
            if (currFrame != null) frameList.Add(currFrame);
        }

        // All returns true for an empty list, so with no frames the starting text stays visible.
        var playersPresent = frameList.All(x => x.isActive && x.gameObject.activeInHierarchy);

        startingText.gameObject.SetActive(playersPresent);

        // A pending state whose time has passed while the game is still NotStarted has its time
        // reset to zero.
        if (state == CardGameState.NotStarted && Time.time >= _nextStateTime && _nextState != CardGameState.NotStarted)
            _nextStateTime = 0;

        // The branches exclude each other. Cleanup in the final else runs only when tokens exist,
        // the game is NotStarted and the local player is absent or not host.
        if (!generatedTokens)
        {
            GenerateTokens();
        }
        else if (localPlayer != null && localPlayer.isHost && state == CardGameState.NotStarted)
        {
            arrow.SetActive(false);

            // Only tokens sitting exactly at their origin are moved, to a random point within 3
            // units on each axis, so they appear scattered rather than stacked.
            foreach (var token in localPlayer.tokens.Where(token => token.transform.localPosition == Vector3.zero))
                token.transform.localPosition = new Vector3(Random.Range(-3f, 3f), Random.Range(-3f, 3f), 0f);
        }
        else if (state != CardGameState.NotStarted)
        {
            // Remove possible leftover starting text tokens
            if (tokenParent.GetComponentsInChildren<CardGameTextToken>().Length > 0)
                foreach (var tex in tokenParent.GetComponentsInChildren<CardGameTextToken>())
                    Destroy(tex.gameObject);

            // A changed roster discards all tokens. DeleteTokens also clears generatedTokens, so
            // the next step rebuilds them.
            if (playerCount != players.Count) DeleteTokens();

            // Any seat without a current action forces a token rebuild on the next step.
            if (players.Any(j => j.currentAction == null))
                generatedTokens = false;

            // Anchors are handed out in seat order, one per player, from the row holding one
            // anchor per player.
            var anchorList = _anchorIndices[players.Count];
            var j2 = 0;
            foreach (var player in players)
            {
                var anchor = frameAnchors.GetChild(anchorList[j2++]);
                // Tokens destroyed with the table's outliers leave the seat; a seat left with none
                // waits for the next generation.
                player.tokens.RemoveAll(token => token == null);
                if (player.tokens.Count == 0) continue;
                // Tokens away from the anchor ease toward it by fixedDeltaTime * 10 of the
                // remaining distance each step. With a 0.02 step, that is a fifth of the gap.
                foreach (var token2 in player.tokens)
                    if (token2.transform.localPosition != Vector3.zero)
                    {
                        var fixedDeltaTime = Time.fixedDeltaTime;
                        token2.transform.localPosition =
                            Vector3.Lerp(token2.transform.localPosition, Vector3.zero, fixedDeltaTime * 10f);
                    }

                var j3 = 0;
                var tokens = player.tokens.ToArray();
                // The offset row is picked by how many tokens this seat holds. More than 11 tokens
                // would index past the table.
                var offset = _tokenOffsets[tokens.Length - 1];
                foreach (var token3 in tokens)
                {
                    // A token resting at its anchor's origin is moved back under tokenParent with
                    // its local zero kept, which sends it into the branch below in this same pass.
                    if (token3.transform.parent == anchor && token3.transform.localPosition == Vector3.zero)
                        token3.transform.SetParent(tokenParent, false);

                    // Tokens under tokenParent, including fresh ones from GenerateTokens, jump to
                    // the x and z of the first SpriteButton under tokenParent, with y set to 0.
                    // They then join the anchor and keep that world position, so later steps ease
                    // them in. With no such button, they stay under tokenParent.
                    if (token3.transform.parent == tokenParent)
                    {
                        var componentInChildren = tokenParent.GetComponentInChildren<SpriteButton>();
                        if (componentInChildren != null)
                        {
                            var now = componentInChildren.transform.position;
                            token3.transform.position = new Vector3(now.x,
                                0, now.z);
                            token3.transform.SetParent(anchor, true);
                        }
                    }
                    else
                    {
                        // x and y read the same entry, because x is evaluated before j3 is
                        // incremented in the y expression. The counter only advances for tokens
                        // laid out here, and wraps to the row's first entry once the row runs out.
                        token3.transform.localPosition = new Vector3(offset[j3 % offset.Length].x, offset[j3++ % offset.Length].y, 0f);
                    }
                }
            }
        }
        else
        {
            // Remove possible card game tokens when ending scene
            if (tokenParent.GetComponentsInChildren<CardGameToken>().Length > 1)
                foreach (var tex in tokenParent.GetComponentsInChildren<CardGameToken>())
                    Destroy(tex.gameObject);

            // Cards placed on seat frames by OpenCardPanel are removed here as well.
            DeleteFrameCards();

            // Online, frame k is paired with memberPlayers[k], and a member holding more than one
            // SpriteButton has its body deleted. Offline, the single Player.Instance is checked
            // once per entry.
            for (var k = 0; k < frameList.Count; k++)
            {
                var frame = frameList[k];

                if (CardGameVariables.online)
                {
                    if (!frame.gameObject.activeInHierarchy) continue;
                    var player = PlayerPhone.Instance.memberPlayers[k];
                    // Remove ducks
                    if (player.GetComponentsInChildren<SpriteButton>().Length > 1)
                        player.DeleteBody();
                }
                else
                {
                    if (!frame.gameObject.activeInHierarchy) continue;
                    var player = Player.Instance;
                    // Remove ducks
                    if (player.GetComponentsInChildren<SpriteButton>().Length > 1)
                        player.deleteAnimals();
                }
            }
        }
    }

    /// <summary>
    /// Runs each frame while a game is in progress: it toggles the steal panel, refreshes every
    /// seat's state frame, and decides whether the arrow shows on the local action slot. In
    /// NotStarted it only hides the arrow and shows the start button to a host, online or offline.
    /// </summary>
    private void Update()
    {
        if (state == CardGameState.NotStarted)
        {
            arrow.SetActive(false);
            startGame.SetActive(localPlayer != null && localPlayer.isHost);
            return;
        }

        if (localPlayer == null) return;

        stealPanel.SetActive(state == CardGameState.ProcessSteal &&
                             localPlayer.currentAction is { actionType: CardGameActionType.Steal });

        // state cannot be NotStarted past the early return above, so this hides the start button
        // for the whole game.
        startGame.SetActive(CardGameVariables.online && state == CardGameState.NotStarted && localPlayer.isHost);

        foreach (var player in players)
        {
            var currFrame = CardGameVariables.online ? PlayerPhone.Instance.memberPlayers[player.index] : Player.Instance;

            if (currFrame != null)
            {
                // Frames are keyed playerId:colorIndex:index. A seat whose frame is not in
                // frameDict keeps the default bar value below.
                frameDict.TryGetValue(player.playerId + ":" + player.colorIndex + ":" + player.index,
                    out var frame2);
                // By default the bar shows unless the local player is trading. When a frame is
                // found, the bar shows only for other seats whose frame is inactive in the
                // hierarchy.
                var sillyBarActive = !localPlayer.isTrading;
                if (frame2 != null) sillyBarActive = player != localPlayer && !frame2.gameObject.activeInHierarchy;
                player.stateFrame.DisplayState((int)state, player.isOnline, player.isLastPlayer,
                    player.selectedIndex != -1, sillyBarActive,
                    player == localPlayer && localPlayer.isTrading);
            }
        }

        var hasDeck = players.Any(x => x.deckCount > 0);
        var lastPlayer = players.Find(x => x.isLastPlayer);
        // The conditional operator binds last, so this reads as (A || B) ? X : Y. A is a running
        // game with some deck left and a local Framing or Snitch action; B is a last player down
        // to one deck card. Example: with no last player and a local Trade action, A and B are
        // false, so Y applies and the arrow shows because Trade is neither Framing nor Snitch.
        var showArrow = (state != CardGameState.NotStarted && hasDeck &&
                         localPlayer.currentAction != null &&
                         (localPlayer.currentAction.actionType == CardGameActionType.Framing ||
                          localPlayer.currentAction.actionType == CardGameActionType.Snitch)) ||
                        lastPlayer is { deckCount: 1 }
                            ? localPlayer.isLastPlayer &&
                              localPlayer.currentAction.actionType != CardGameActionType.Steal
                            : lastPlayer == null || lastPlayer.deckCount == 1 ||
                              localPlayer.currentAction.actionType != CardGameActionType.Framing &&
                              localPlayer.currentAction.actionType != CardGameActionType.Snitch;

        // Even when chosen, the arrow stays hidden while trading or while the logic waits for
        // recoil.
        if (showArrow && !localPlayer.isTrading && logicHandler.actionState !=
            CardGameLogic.ActionState.WaitingForRecoil)
        {
            arrow.SetActive(true);
            arrow.transform.SetParent(localPlayer.actionSlot);
            arrow.transform.localPosition = new Vector2(0.0f, 0.0f);
        }
        else
        {
            arrow.SetActive(false);
        }
    }

    /// <summary>
    /// Handles a roster change. When the start button is visible and fewer than 3 members remain,
    /// it shows a players error and closes the panel. It then deletes every seat's cards, reports
    /// an error when an online host seat is no longer a member, and clears member visuals by
    /// matching playerId to user_id.
    /// </summary>
    public void RefreshPlayers()
    {
        // Check if there even are online people currently
        var currentOnline1 = PlayerPhone.Instance.memberPlayers.FindAll(x => x.isActive);
        var currentOnline2 = PlayerPhone.Instance.memberPlayers.FindAll(x =>
            x.isActive && x.gameObject.activeInHierarchy == true
                       && x.GetComponentsInChildren<Outline>(true).Length > 0
                       && x.GetComponentsInChildren<CardGameTableTrigger>(true).Length > 0);
        var numOfPlayers = CardGameVariables.online ? CsNetworkManager.sessionMembers : Player.allActive;

        // With 2 members, for instance, the table cannot start: the panel closes after one second
        // and the players error text is shown.
        if (startGame.active && numOfPlayers < 3)
        {
            errorPanel.SetActive(true);
            StopAllCoroutines();
            StartCoroutine(panelHandler.Close(1.0f));

            // errorPanel was just activated, so when its parents are active it is hidden again at
            // once, together with the error text, leaving the starting text visible. DisplayError
            // below then shows the error text again.
            if (errorPanel.activeInHierarchy)
            {
                errorPanel.SetActive(false);
                errorText.gameObject.SetActive(false);


                startingText.gameObject.SetActive(true);
            }

            DisplayError("card_game_players_error_2");
            ClosePanel();
        }
        // Position check and host leave
        foreach (var cardGamePlayer in players)
        {
            cardGamePlayer.DeleteCards();

            if (CardGameVariables.online && cardGamePlayer.isHost && cardGamePlayer.isMember == false)
                DisplayError("card_game_players_error_1");

            // Remove playervisuals for cardGamePlayer(maybe not the cleanest?)
            foreach (var member in PlayerPhone.Instance.memberPlayers)
            {
                // A matching member takes the seat index as position_index, which GenerateCards
                // later sorts by. Online, an inactive member loses its body; offline, one holding
                // more than one SpriteButton loses its animals.
                if (member.user_id == cardGamePlayer.playerId)
                {
                    member.position_index = cardGamePlayer.index;
                    Debug.Log("Deleting playervisuals for offlined players");
                    switch (CardGameVariables.online)
                    {
                        case true when !member.isActive:
                            member.DeleteBody();
                            break;
                        case false when member.GetComponentsInChildren<SpriteButton>().Length > 1:
                            member.deleteAnimals();
                            break;
                    }
                }
                else
                {
                    // Members with no user_id are cleared the same way: online when inactive or
                    // holding more than one SpriteButton, offline only in the latter case. Any
                    // other combination matches no case and is left alone.
                    switch (CardGameVariables.online)
                    {
                        case true when member.user_id == null &&
                                       (member.isActive == false ||
                                        member.GetComponentsInChildren<SpriteButton>().Length > 1):
                            member.DeleteBody();
                            break;
                        case false when member.user_id == null &&
                                        member.GetComponentsInChildren<SpriteButton>().Length > 1:
                            member.deleteAnimals();
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the table for a new round. It clears tokens and frame cards and resets each seat.
    /// Online, it pairs seats with members sorted by position_index, adding bots for missing ids.
    /// It then creates hidden cards up to each seat's maxDeckCount, marks the host and the last
    /// player, parks unused frames, and places each seat frame on a random anchor.
    /// </summary>
    public void GenerateCards()
    {
        Debug.Log("generated cards");

        // Clear cards
        DeleteTokens();
        DeleteFrameCards();

        // Clear old data
        foreach (var player in players)
        {
            player.PrepareForStart();
            player.DeleteCards();
        }

        // New server things
        if (CardGameVariables.online)
        {
            var listPlayerInfo = new List<PlayerInfo>();
            foreach (var member in PlayerPhone.Instance.memberPlayers)
                if (member != null)
                {
                    var item = new PlayerInfo
                    {
                        player = member
                    };
                    listPlayerInfo.Add(item);
                }

            // Sorting by position_index, which RefreshPlayers sets, makes seat k receive the k-th
            // member.
            listPlayerInfo.Sort((PlayerInfo x, PlayerInfo y) =>
                x.player.position_index.CompareTo(y.player.position_index));
            // Each pass adds at most one bot: for the first seat whose id has no member but does
            // have a bot reference. The loop repeats until a pass adds none. No bots are added
            // while the local user's name is among the members.
            bool addedBot;
            do
            {
                addedBot = false;
                foreach (var player in players)
                {
                    var userId = player.playerId;
                    if (!listPlayerInfo.Any(x => x.player.user_id == userId) &&
                        !listPlayerInfo.Any(x => x.player.user_name == CsNetworkManager.local_member_player.m_oPublicInfo.m_sUserName) &&
                        CsNetworkManager.bot_references.TryGetValue(userId, out var roomBots))
                    {
                        var item = new PlayerInfo
                        {
                            player = roomBots
                        };
                        listPlayerInfo.Add(item);
                        addedBot = true;
                        break;
                    }
                }
            } while (addedBot);

            // Seats take entries from the front of the list. Once it is empty, the remaining seats
            // keep their current colour and online flag.
            for (var k = 0; k < players.Count; k++)
            {
                var cardGamePlayer = players[k];
                if (listPlayerInfo.Count == 0) continue;
                var playerInfo2 = listPlayerInfo[0];
                listPlayerInfo.RemoveAt(0);
                if (playerInfo2.player != null)
                {
                    // The frame key uses the member's colorId, which is also written to colorIndex
                    // below, so the lookup after this block finds the same frame.
                    var account = cardGamePlayer.playerId + ":" + playerInfo2.player.colorId + ":" + k;
                    frameDict.TryGetValue(account, out var value);
                    
                    if (value == null)
                    {
                        Debug.Log("Setting up " + cardGamePlayer.playerId + " - " + playerInfo2.player.colorId);
                        value = (CardGamePlayerFrame)CardGameLobbyFrame.Instantiate(playerFramePrefab,
                            frameParent);
                        frameDict[account] = value;
                    }
                    
                    cardGamePlayer.colorIndex = playerInfo2.player.colorId;
                    cardGamePlayer.isOnline = true;
                    playerInfo2.player.read_status = 0;
                    playerInfo2.player.ResetPlayer();
                    value.name = playerInfo2.player.name;
                    value.cardGame = this;
                    value.player = cardGamePlayer;


                    value.SetAsYourTurn(false, 0);
                }
                else
                {
                    // A null member leaves the seat offline with colorIndex -1, which makes its
                    // frame the one ShowFrameCards borrows for an unmatched member.
                    cardGamePlayer.colorIndex = -1;
                    cardGamePlayer.isOnline = false;
                }
            }
        }

        // Setup new shit
        var anchorList = _anchorIndices[playerCount - 1];
        var seatFrames = new CardGamePlayerFrame[playerCount];
        // Copy of all frames. Seated frames are removed from it, so whatever remains belongs to no
        // current seat.
        var allFrameCards = new Dictionary<string, CardGamePlayerFrame>(frameDict);

        for (var j = 0; j < playerCount; j++)
        {
            var cardGamePlayer = players[j];
            // Each seat gets maxDeckCount hidden card objects under cardsParent.
            for (var i = 0; i < cardGamePlayer.maxDeckCount; i++)
            {
                InGameCard inGameCard = CardGameLobbyCard.Instantiate(cardPrefab, cardsParent.transform);
                inGameCard.Offset(new Vector2(0f, 0f));
                inGameCard.gameObject.SetActive(false);
                cardGamePlayer.cards.Add(inGameCard);
            }


            if (CardGameVariables.online)
            {
                // Seat 0 is the host, and gameId comes from the active sound event's id.
                if (j == 0)
                {
                    cardGamePlayer.isHost = true;
                    gameId = CardGameVariables.online
                        ? CsGameMusicManager.instance.active_sound_event_data.sound_event.sound_id
                        : -1;
                }

                // Only the local player in the final seat becomes last player, and the arrow's
                // current parent becomes its action slot.
                var isLastPlayer = cardGamePlayer == localPlayer && j == playerCount - 1;

                if (isLastPlayer)
                {
                    cardGamePlayer.isLastPlayer = true;
                    cardGamePlayer.actionSlot = arrow.transform.parent;
                }
            }

            // The seat frame is looked up by its key, then removed from frameDict as well as from
            // the copy. After this loop, frameDict holds only the frames no seat claimed.
            var account = cardGamePlayer.playerId + ":" + cardGamePlayer.colorIndex + ":" + j;
            frameDict.TryGetValue(account, out var value);

            value.player = cardGamePlayer;
            seatFrames[j] = value;
            allFrameCards.Remove(account);
            frameDict.Remove(cardGamePlayer.playerId + ":" + cardGamePlayer.colorIndex + ":" + j);
        }

        // Leftover frames are emptied of cards, attached to a random anchor of the row and hidden.
        foreach (var valuePair in allFrameCards)
        {
            var frameRes = valuePair.Value;
            // Clear cards from an old frame
            frameRes.DeleteCards();
            var index = Random.Range(0, anchorList.Length);
            var anchor = frameAnchors.GetChild(anchorList[index]);
            frameRes.transform.SetParent(anchor);

            // Lerp to anchor position
            if (frameRes.transform.localPosition != Vector3.zero)
            {
                var localPosition = frameRes.transform.localPosition;

                frameRes.transform.localPosition +=
                    Vector3.Lerp(localPosition, Vector3.zero, Time.deltaTime * 10f);
            }

            frameRes.gameObject.SetActive(false);
        }

        // Every other seat is added as a neighbour, in seat order: with three seats, seat 1 gains
        // seats 0 and 2.
        for (var l = 0; l < playerCount; l++)
        {
            var cardGamePlayer = players[l];
            for (var i2 = 0; i2 < playerCount; i2++)
                if (i2 != l)
                {
                    var neighbor = players[i2];
                    cardGamePlayer.neighbors.Add(neighbor);
                }

            // Each seat draws an anchor independently, so two seats can share one.
            var index = Random.Range(0, anchorList.Length);
            var anchor = frameAnchors.GetChild(anchorList[index]);
            var cardPlayer = seatFrames[l];
            cardPlayer.gameObject.SetActive(true);

            cardPlayer.transform.SetParent(anchor);
            // Lerp to anchor position
            if (cardPlayer.transform.localPosition != Vector3.zero)
            {
                var localPosition = cardPlayer.transform.localPosition;
                cardPlayer.transform.localPosition +=
                    Vector3.Lerp(localPosition, Vector3.zero, Time.deltaTime * 10f);
            }
        }
    }

    /// <summary>
    /// Creates one token per deck slot for every seat, tints it with the seat's colour, places it
    /// at a random rigidbody position, and then marks generation done so FixedUpdate starts laying
    /// the tokens out.
    /// </summary>
    private void GenerateTokens()
    {
        // A seat holds only the tokens of the last generation; the ones before are destroyed.
        foreach (var player in players)
        {
            foreach (var token in player.tokens.Where(token => token != null)) Destroy(token.gameObject);
            player.tokens.Clear();
        }
        foreach (var player in players)
            for (var j = 0; j < player.maxDeckCount; j++)
            {
                // Tokens start inactive under tokenParent. The rigidbody position uses integer
                // Random.Range, so x is one of -15 to 14 and y one of -9 to 8.
                var cardGameToken = Instantiate(CardGameVariables.cardGameToken, tokenParent);
                var token = cardGameToken.GetComponent<CardGameToken>();
                token.player = player;
                token.tokenImage.sprite = tokenSprite;
                token.tokenImage.color = PlayerPhone.instance.get_color(player.colorIndex);
                Rigidbody2D rb = token.rb;
                rb.position = new Vector2((float)Random.Range(-15, 15), (float)Random.Range(-9, 9));
                cardGameToken.SetActive(false);
                player.tokens.Add(token);
            }

        generatedTokens = true;
    }

    /// <summary>
    /// Removes every token and both bubble groups and clears generatedTokens, so FixedUpdate
    /// rebuilds tokens on its next step. Unity defers Destroy to the end of the frame, which lets
    /// these loops walk the transforms while destroying them.
    /// </summary>
    private void DeleteTokens()
    {
        generatedTokens = false;

        foreach (Transform t in tokenParent)
            Destroy(t.gameObject);

        foreach (Transform b in bubbleParent.GetChild(0))
            Destroy(b.gameObject);

        foreach (Transform b in bubbleParent.GetChild(1))
            Destroy(b.gameObject);
    }

    /// <summary>
    /// Hands the start request to the Photon handler instead of starting locally.
    /// </summary>
    public void SendStartGame()
    {
        photonHandler.StartGame();
    }

    /// <summary>
    /// Closes the help and lobby panels, clears tokens, and compares the connected count with the
    /// seat count. With fewer connections, the roster is rebuilt (by actor 1 online, by
    /// RefreshPlayers offline) and new cards are generated through the Photon handler. Otherwise
    /// play moves to ChooseActions.
    /// </summary>
    public void StartGame()
    {
        // Close help panel if open
        helpMenu.panel.SetActive(false);

        DeleteTokens();
        StopAllCoroutines();
        StartCoroutine(panelHandler.Close(0.0f));

        var numOfPlayers = !CardGameVariables.online
            ? Player.allActive
            : CsNetworkManager.sessionMembers;

        // Example: 4 seats but only 3 session members means someone left while choosing.
        var connectionsOffline = numOfPlayers < players.Count;

        Debug.LogWarning(">>> online = " + CardGameVariables.online + " | connections = " + numOfPlayers +
                         " | players = " + players.Count);

        // Check if players left while choosing
        if (connectionsOffline)
        {
            Debug.LogWarning("One or more players left the session, starting another game.");


            if (CardGameVariables.online)
            {
                if (PhotonNetwork.LocalPlayer.ActorNumber == 1)
                {
                    // Remove deleted players from room and update network
                    var newPlayers = new List<CardGamePlayer>();
                    // The new roster follows memberPlayers order and keeps only seats whose
                    // playerId matches a member's user_id.
                    foreach (var playerInNetwork in from member in PlayerPhone.Instance.memberPlayers
                             from playerInHouse in players
                             where member != null && playerInHouse.playerId == member.user_id
                             select member.user_id)
                    {
                        var player = players.Find(x => x.playerId == playerInNetwork);
                        newPlayers.Add(player);
                    }
                    
                    players.Clear();
                    players = new List<CardGamePlayer>(newPlayers);

                    photonHandler.RefrshPlayers(players);
                }
            }
            else
            {
                RefreshPlayers();
            }

            photonHandler.GenerateCards();
        }
        else
        {
            SetState(CardGameState.ChooseActions);
        }
    }

    /// <summary>
    /// Queues newState to apply after a delay. Online, a remote request is dropped unless
    /// newState's number equals the accepted value or the local action is None. Offline, nothing
    /// happens while the local action is None and fewer actions than seats have been submitted;
    /// otherwise the state is forwarded. Both paths then set the pending state and time and start a
    /// CardState timer.
    /// </summary>
    public void SetState(CardGameState newState, bool remote = false, float delay = 0.0f)
    {
        if (CardGameVariables.online)
        {
            // Only send the state if you are the same as the photon or else you will spawn duplicates
            if (remote && (int)newState != (PhotonNetwork.LocalPlayer.ActorNumber == 1
                    ? PhotonNetwork.LocalPlayer.ActorNumber
                    : PhotonNetwork.LocalPlayer.ActorNumber - 1) &&
                localPlayer.currentAction?.actionType != CardGameActionType.None)
            {
                // The accepted value is 1 on actor 1 and the actor number minus one elsewhere:
                // actor 3 accepts 2, ProcessSnitch. A missing local action counts as not None.
                return;
            }
        }
        else
        {
            if (localPlayer.currentAction is { actionType: CardGameActionType.None } &&
                submittedActionCount < players.Count)
            {
                return;
            }

            // Send opposite of event as player_index is inherited
            photonHandler.SendState(newState, players.First().playerId);
        }

        // Stopping all coroutines cancels any earlier pending state timer, so the latest call
        // wins.
        StopAllCoroutines();

        _nextState = newState;

        // Without a positive delay, states other than NotStarted and ChooseActions wait 3.2
        // seconds: SetState(ProcessSteal) at Time.time 10 becomes due at 13.2.
        if (newState != CardGameState.NotStarted && newState != CardGameState.ChooseActions && delay <= 0.0f)
            delay = 3.2f;

        _nextStateTime = Time.time + delay;

        // UpdateStateText throws for ChooseAction, Trading and ReceiveSurveillanceCard. That
        // happens after the pending state and time are set but before the timer starts.
        UpdateStateText();
        StartCoroutine(ControllerManager.TimerEnumerator(new Action(() =>
        {
            // The callback compares the CardGameState timer duration with the absolute due time
            // and does nothing until the duration exceeds it.
            if (!(ControllerManager.TimerDuration(ControllerManager.TimerTypes.CardGameState) >
                  (double)_nextStateTime)) return;

            // OnStateChange runs while state still holds the old value.
            logicHandler.OnStateChange();
            state = _nextState;
            // Delete outliers
            var numTokens = tokenParent.childCount;
            for (var i = numTokens; i > 0; i--)
            {
                Destroy(tokenParent.transform.GetChild(i - 1).gameObject);
            }

            // Only the bubbles in the group for the Unselected bubble are cleared.
            var bubbleType =
                GetBubbleIndex(CardGameLogic.ActionBubble.Unselected);

            var numBubbles = bubbleParent.GetChild(bubbleType).childCount;
            for (var i = numBubbles; i > 0; i--)

            {
                Destroy(bubbleParent.GetChild(bubbleType).GetChild(i - 1).gameObject);
            }
        }), "CardState"));
    }

    /// <summary>
    /// Resolves which state to describe. NotStarted keeps the current state; the choose and process
    /// states zero every deck count and use the pending one; any other pending state throws. A name
    /// is then derived from the state number.
    /// </summary>
    private void UpdateStateText()
    {
        CardGameState cardGameState;
        switch (_nextState)
        {
            case CardGameState.NotStarted:
                cardGameState = state;
                break;
            case CardGameState.ChooseActions or CardGameState.ProcessSnitch or CardGameState.ProcessSteal
                or CardGameState.ProcessSurveillance or CardGameState.ProcessTrade or CardGameState.ProcessStash
                or CardGameState.ProcessFraming:
            {
                foreach (var cardGamePlayer in players)
                {
                    cardGamePlayer.deckCount = 0;
                }
                cardGameState = _nextState;
                break;
            }
            default:
                throw new ArgumentOutOfRangeException();
        }

        // i is the state number minus one. ProcessSurveillance gives 3 and keeps Thief.
        // ProcessTrade gives 4 and becomes Framing plus the ActionBubble name for 4. ProcessStash
        // gives 5 and becomes Framing Trade. ProcessFraming gives 6 and stays Framing.
        // ChooseActions gives 0 and appends the ActionBubble name for 0.
        var i = (int)cardGameState - 1;
        var stateName = "Thief";
        if (i <= 0 || i >= 4)
        {
            stateName = "Framing";
            if (i == 5)
                stateName += " Trade";
            else if (i != 6)
                stateName += ((CardGameLogic.ActionBubble)i).ToString();
        }
    }

    /// <summary>
    /// Labels the steal panel slots with the names and colours of the other seated room members, in
    /// room_public_info order. Each active slot among the first four is wired to use action 1, and
    /// the fifth child closes the panel and the help menu.
    /// </summary>
    public void OpenStealPanel()
    {
        var publicInfos = CsNetworkManager.room_public_info.Where(x => x.user_id != null).ToList();
        var panelIndex = 0;
        foreach (var publicInfo in publicInfos.Where(x =>
                     players.Any(y => y.playerId == x.user_id && x.user_id != localPlayer.playerId)))
        {
            var nameText = stealPanel.transform.GetChild(panelIndex).GetChild(0).GetComponent<TMP_Text>();
            nameText.font = IncidentDb.instance.get_font(CsLocByCulture.instance.currentCulture);
            nameText.color = PlayerPhone.instance.get_color(publicInfo.colorId);
            nameText.text = PlayerPhone.instance.get_display_name_formatted(publicInfo.user_name);
            panelIndex++;
        }

        // Only the first four children are target slots; child 4 is the exit button.
        for (var j = 0; j < 4; j++)
        {
            var child = stealPanel.transform.GetChild(j);
            if (child.gameObject.activeSelf)
                child.GetComponent<SpriteButton>()
                    .onClick.AddListener((UnityAction)(() => localPlayer.UseAction(1)));
        }

        var exit = stealPanel.transform.GetChild(4).GetComponent<SpriteButton>();
        exit.active = true;
        exit.onClick.AddListener((UnityAction)(() =>
        {
            stealPanel.SetActive(false);
            CloseHelpMenu();
        }));
    }

    /// <summary>
    /// Opens the help menu in its surveillance view for the target's playerId.
    /// </summary>
    public void OpenSurveillancePanel(CardGamePlayer targetPlayer)
    {
        OpenHelpMenu();
        helpMenu.SetHelpMenu(true, targetPlayer.playerId);
    }

    public void OpenStashPanel()
    {
        OpenCardPanel(stash, "2");
    }

    /// <summary>
    /// Shows a set of cards on the seat frames. The first three children of errorPanel become close
    /// buttons, and the title text is picked by id. The cards are either ordered or randomly
    /// sampled, depending on a setting, and each one is instantiated at three-quarter scale on a
    /// seat frame. With joystick input, the card buttons become one navigation row.
    /// </summary>
    public void OpenCardPanel(List<Card> cards, string id)
    {
        for (var i = 0; i < 3; i++)
        {
            // Listeners are removed first so repeated calls do not stack ClosePanel handlers.
            // Child 0 also gets the extra handler below.
            var exit = errorPanel.transform.GetChild(i).GetComponent<SpriteButton>();
            exit.onClick.RemoveAllListeners();
            exit.active = true;
            exit.onClick.AddListener(ClosePanel);
        }

        var exitUi = errorPanel.transform.GetChild(0).GetComponent<SpriteButton>();

        exitUi.onClick.AddListener((UnityAction)(() =>
        {
            errorText.gameObject.SetActive(false);
            CloseHelpMenu();
        }));


        // id "1" selects the hand text, "2" the stash text, and anything else the ERROR key.
        errorText.text = IncidentDb.get_text("card_game_text_survellance_unique_3") + IncidentDb.get_text(
            id switch
            {
                "1" => "card_game_text_survellance_hand_1",
                "2" => "card_game_text_survellance_stash_1",
                _ => "ERROR"
            });
        errorText.gameObject.SetActive(true);
        errorPanel.SetActive(true);
        StartCoroutine(panelHandler.Open(1f));
        DeleteFrameCards();

        // With QueueSubmitSurveillance set, every card is shown, characters first. Otherwise at
        // most two characters and one tool are sampled.
        if (Settings.GetBool(SingleOption.QueueSubmitSurveillance))
        {
            cards = GetOrderedCardList(cards);
        }
        else
        {
            cards = GetRandomCardList(cards);
        }

        for (var j = 0; j < cards.Count; j++)
        {
            CardGamePlayerFrame cardPlayer;

            // Card j goes to seat j's frame while j is below playerCount. Later cards use the last
            // entry in frameCards.
            if (j < playerCount)
            {
                var cardGamePlayer = players[j];
                frameDict.TryGetValue(cardGamePlayer.playerId + ":" + cardGamePlayer.colorIndex + ":" + j,
                    out cardPlayer);
            }
            else
            {
                cardPlayer = frameCards[Mathf.Max(0, frameCards.Count - 1)]
                    .GetComponent<CardGamePlayerFrame>();
            }

            var inGameCard = (InGameCard)CardGameLobbyCard.Instantiate(cardPrefab, cardPlayer.cardsParent);
            var v = new Vector2(0f, 0f);
            inGameCard.Offset(v);
            inGameCard.image.sprite = cards[j].sprite;
            inGameCard.card = cards[j];
            var offset = new Vector2(0.0f, 0.0f);
            inGameCard.Offset(offset);
            inGameCard.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
            inGameCard.admitButton.SetActive(false);
            var rect = inGameCard.GetComponent<RectTransform>();
            rect.pivot = new Vector2(0.5f, 0.5f);
            var cardButton = inGameCard.gameObject.GetComponent<SpriteButton>();
            // Tracking the card lets DeleteFrameCards remove it on the next panel or cleanup.
            frameCards.Add(inGameCard.gameObject);
        }


        if (Settings.GetBool(SingleOption.ControllerJoystickInput))
        {
            var parentCardsButtons = new List<SpriteButton>();
            for (int index = 0; index < frameCards.Count; index++)
            {
                parentCardsButtons.Add(frameCards[index].GetComponentInChildren<SpriteButton>());
            }

            gamepadNavHelper.SetupNavigation(new List<SpriteButton[]> { parentCardsButtons.ToArray() }, null);
        }
    }

    /// <summary>
    /// Characters come first and every other type after, each group in its original order; IndexOf
    /// gives a card's first position. Example: [tool A, character B, tool C, character D] becomes
    /// [B, D, A, C].
    /// </summary>
    private List<Card> GetOrderedCardList(List<Card> cards)
    {
        var order =
            from x in cards
            orderby
                x.cardType == Card.CardType.Character ? 0 : 1,
                cards.IndexOf(x)
            select x;

        var cardList = order.ToList();
        return cardList;
    }

    /// <summary>
    /// Samples a small hand: one random tool and up to two different characters, returned as
    /// characters followed by the tool. An empty list, or one holding only other types, yields an
    /// empty result. Types other than Character and Tool are never picked.
    /// </summary>
    private List<Card> GetRandomCardList(List<Card> cards)
    {
        var finalList = new List<Card>();
        if (cards.Count > 0)
        {
            var chars = cards.FindAll(x => x.cardType == Card.CardType.Character);
            var tools = cards.FindAll(x => x.cardType == Card.CardType.Tool);
            // The tool is drawn before the characters, so it consumes the first random number.
            var tool = tools.Count > 0 ? tools[Random.Range(0, tools.Count)] : null;
            if (chars.Count > 0)
            {
                // A player can steal multiple times
                var char1 = chars[Random.Range(0, chars.Count)];
                finalList.Add(char1);
                if (chars.Count > 1)
                {
                    // The second draw repeats until it differs from the first; with exactly two
                    // characters it always ends as the other one.
                    var char2 = chars[Random.Range(0, chars.Count)];
                    while (char1 == char2)
                    {
                        char2= chars[Random.Range(0, chars.Count)];
                    }

                    finalList.Add(char2); // Add Chars
                }
            }

            if (tool != null) finalList.Add(tool); // Add Tools
        }

        return finalList;
    }

    /// <summary>
    /// Fills each seat frame with a member's name, colour and lobby cards, and hides the member's
    /// world visuals. Online, it walks connected members by index with keys user_id:colorId:index.
    /// Offline, it walks Player.all with keys made of the instance id, animal_id and seat 0. A
    /// member without a frame takes over the frame of the first seat that still lacks a colour.
    /// </summary>
    public void ShowFrameCards()
    {
        if (CardGameVariables.online)
        {
            var connectedCount = CsNetworkManager.steam
                ? CsNetworkManager.instance.no_of_players_connected()
                : PhotonNetwork.PlayerList.Length;
            for (var j = 0; j < connectedCount; j++)
            {
                var currFrame = PlayerPhone.Instance.memberPlayers[j];

                var playersCopy = new List<CardGamePlayer>(players);

                // The borrowed frame is moved in frameDict from the uncoloured seat's key to this
                // member's key, so later lookups by member find it.
                if (!frameDict.TryGetValue(currFrame.user_id + ":" + currFrame.colorId + ":" + j,
                        out var frame))
                {
                    var cardGamePlayer =
                        playersCopy.Find(x => x.colorIndex == -1);
                    frameDict.TryGetValue(cardGamePlayer.playerId + ":" + cardGamePlayer.colorIndex + ":" +
                                          cardGamePlayer.index, out frame);

                    var frame2 = frameDict[
                        cardGamePlayer.playerId + ":" + cardGamePlayer.colorIndex + ":" + cardGamePlayer.index];
                    frameDict.Remove(cardGamePlayer.playerId + ":" + cardGamePlayer.colorIndex + ":" +
                                     cardGamePlayer.index);
                    frameDict[currFrame.user_id + ":" + currFrame.colorId + ":" + j] = frame2;
                }

                // Only a seat matching the member's id, colour and this index is filled. Otherwise
                // the member's visuals are simply hidden.
                if (players.Exists(x => x.playerId == currFrame.user_id &&
                                        x.colorIndex == currFrame.colorId &&
                                        x.index == j))
                {
                    var cardGamePlayer =
                        players.Find(x => x.playerId == currFrame.user_id &&
                                          x.colorIndex == currFrame.colorId &&
                                          x.index == j);

                    // idle means the game has not started and the seat has selected nothing. It
                    // drives the host and shield displays, and its inverse marks the turn.
                    var idle =
                        state == CardGameState.NotStarted &&
                        cardGamePlayer.selectedIndex == -1;

                    // netId is the member's one-based position in PhotonNetwork.PlayerList, or 0
                    // when absent.
                    var netId = PhotonNetwork.PlayerList.ToList().FindIndex(x =>
                        x?.UserId != null && x.UserId == currFrame.user_id) + 1;

                    // The seat's own playerId is shown for the local non-bot player, and, without
                    // CsNetworkManager.steam, also for the first actor's own seat. Everyone else
                    // is shown by user_name behind a (char)16 prefix.
                    var playerName =
                        CsNetworkManager.steam
                            ? !cardGamePlayer.isBot &&
                              CsNetworkManager.local_member_player.m_oPublicInfo.m_sUserName == cardGamePlayer.playerId
                                ? cardGamePlayer.playerId
                                : (char)16 + currFrame.user_name
                            : !cardGamePlayer.isBot && PhotonNetwork.LocalPlayer.ActorNumber == 1 && netId == 1 ||
                              CsNetworkManager.local_member_player.m_oPublicInfo.m_sUserName ==
                              cardGamePlayer.playerId
                                ? cardGamePlayer.playerId
                                : (char)16 + currFrame.user_name;

                    var isUnlisted = CSteamHonoursManager.c_bIsUnlistedDevRoom;

                    // Bot seats are filled only on actor 1; other clients destroy that frame.
                    if (CsNetworkManager.bot_references.ContainsValue(currFrame))
                    {
                        if (PhotonNetwork.LocalPlayer.ActorNumber == 1)
                        {
                            frame.SetInfo(playerName, currFrame.colorId);
                            foreach (var localLoungeCard in frame.localCards)
                            {
                                var lobbyCard = localLoungeCard.GetComponentInChildren<CardGameLobbyCard>(true);
                                lobbyCard.Initialize(cardGamePlayer);
                                lobbyCard.gameObject.SetActive(true);
                            }

                            cardGamePlayer.actionSlot = frame.actionSlot.transform;
                            frame.player = cardGamePlayer;
                            frame.isHost = idle;
                            frame.isYourTurn = !idle;
                            frame.shieldButton.SetActive(idle);
                            frame.shieldNumText.gameObject.SetActive(idle);
                            currFrame.SetVisualsActive(false);
                            currFrame.isActive = false;
                            frame.SetAsYourTurn(false, (int)stealPanel.GetComponentInChildren<CardGame>().state);
                        }
                        else
                        {
                            Destroy(frame.gameObject);
                        }
                    }
                    else
                    {
                        frame.SetInfo(playerName, currFrame.colorId);
                        foreach (var localLoungeCard in frame.localCards)
                        {
                            var lobbyCard = localLoungeCard.GetComponentInChildren<CardGameLobbyCard>(true);
                            lobbyCard.Initialize(cardGamePlayer);
                            lobbyCard.gameObject.SetActive(true);
                        }

                        cardGamePlayer.actionSlot = frame.actionSlot.transform;
                        frame.player = cardGamePlayer;
                        frame.isHost = idle;
                        frame.isYourTurn = !idle;
                        frame.shieldButton.SetActive(idle);
                        frame.shieldNumText.gameObject.SetActive(idle);
                        currFrame.SetVisualsActive(false);
                        currFrame.isActive = false;
                        frame.SetAsYourTurn(false, (int)stealPanel.GetComponentInChildren<CardGame>().state);
                    }
                }
                else
                {
                    currFrame.SetVisualsActive(false);
                }
            }
        }
        else
        {
            // Offline, every seat key uses index 0.
            foreach (var player in Player.all)
            {
                var playersCopy = new List<CardGamePlayer>(players);

                if (!frameDict.TryGetValue(player.GetInstanceID() + ":" + player.animal_id + ":" + 0,
                        out var frame))
                {
                    var cardGamePlayer =
                        playersCopy.Find(x => x.colorIndex == -1);
                    frameDict.TryGetValue(cardGamePlayer.playerId + ":" + cardGamePlayer.colorIndex + ":" +
                                          cardGamePlayer.index, out frame);

                    var frame2 = frameDict[
                        cardGamePlayer.playerId + ":" + cardGamePlayer.colorIndex + ":" + cardGamePlayer.index];
                    frameDict.Remove(cardGamePlayer.playerId + ":" + cardGamePlayer.colorIndex + ":" +
                                     cardGamePlayer.index);
                    frameDict[player.GetInstanceID() + ":" + player.animal_id + ":" + 0] = frame2;
                }

                if (players.Exists(x => x.playerId == player.GetInstanceID().ToString() &&
                                        x.colorIndex == player.animal_id &&
                                        x.index == 0))
                {
                    var cardPlayer =
                        players.Find(x => x.playerId == player.GetInstanceID().ToString() &&
                                          x.colorIndex == player.animal_id &&
                                          x.index == 0);

                    var idle =
                        state == CardGameState.NotStarted &&
                        cardPlayer.selectedIndex == -1;

                    // isHost is true on actor 1 or for the local user's seat. Such a seat's frame
                    // is destroyed, and only the others are filled.
                    var isHost = PhotonNetwork.LocalPlayer.ActorNumber == 1 ||
                                 CsNetworkManager.local_member_player.m_oPublicInfo.m_sUserName ==
                                 cardPlayer.playerId;

                    var playerName = isHost
                        ? cardPlayer.playerId
                        : (char)16 + player.GetInstanceID().ToString();

                    if (!isHost)
                    {
                        frame.SetInfo(playerName, player.animal_id);
                        foreach (var localLoungeCard in frame.localCards)
                        {
                            var lobbyCard = localLoungeCard.GetComponentInChildren<CardGameLobbyCard>(true);
                            lobbyCard.Initialize(cardPlayer);
                            lobbyCard.gameObject.SetActive(true);
                        }

                        cardPlayer.actionSlot = frame.actionSlot.transform;
                        frame.player = cardPlayer;
                        frame.isHost = idle;
                        frame.isYourTurn = !idle;
                        frame.shieldButton.SetActive(idle);
                        frame.shieldNumText.gameObject.SetActive(idle);
                        player.SetVisualsActive(false);
                        player.isActive = false;
                        frame.SetAsYourTurn(false, (int)stealPanel.GetComponentInChildren<CardGame>().state);
                    }
                    else
                    {
                        Destroy(frame.gameObject);
                    }
                }
                else
                {
                    player.SetVisualsActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Destroys every card placed by OpenCardPanel and empties the error text.
    /// </summary>
    public void DeleteFrameCards()
    {
        errorText.text = "";

        foreach (var frameCard in frameCards)
            Destroy(frameCard);

        frameCards.Clear();
    }

    /// <summary>
    /// Shows the translated text only when it is non-empty. An empty translation leaves the text
    /// object's visibility as it was.
    /// </summary>
    public void DisplayError(string text)
    {
        errorText.text = IncidentDb.get_text(text);
        if (errorText.text != "") errorText.gameObject.SetActive(true);
    }

    /// <summary>
    /// The open animation runs on helpMenu, so StopAllCoroutines on this component does not cut it
    /// short.
    /// </summary>
    public void OpenHelpMenu()
    {
        helpMenu.panel.SetActive(true);
        helpMenu.StartCoroutine(panelHandler.Open());
    }

    /// <summary>
    /// Hides the help panel. When this component is active, the local action is None and joystick
    /// input is on, controller focus returns to the player's cards.
    /// </summary>
    public void CloseHelpMenu()
    {
        helpMenu.panel.SetActive(false);

        if (isActiveAndEnabled && localPlayer?.currentAction is { actionType: CardGameActionType.None})
            if (Settings.GetBool(SingleOption.ControllerJoystickInput))
                SetupGamepadNavigationForPlayerCards();
    }

    /// <summary>
    /// Closes the help settings view by clicking its exit button, caches the current settings,
    /// opens the single honour option menu, and closes the table panel immediately.
    /// </summary>
    public void OpenClientSettings()
    {
        var exitSettingsPanel = helpMenu.panel.transform.GetChild(2).GetChild(0).GetComponent<SpriteButton>();

        exitSettingsPanel?.ForceClick();

        OptionMenu.Instance.CacheSettings();

        OptionMenu.Instance.menu_option_clicked((int)OptionMenu.MenuOptions.MENU_OPTION_HONOR,
            (int)OptionMenu.HonorOptions.OPTION_SINGLE_HONOR,
            false);
        StopAllCoroutines();
        StartCoroutine(panelHandler.Close(0.0f, false));
    }

    #region Gamepad Navigation Methods

    /// <summary>
    /// Replaces the current navigation with one row of buttons. An empty or null list hands focus
    /// to the recoil button instead.
    /// </summary>
    private void SetupGamepadNavigation(List<SpriteButton> navList)
    {
        ClearGamepadNavigation();

        // Skip if no buttons are provided
        if (navList is not { Count: > 0 })
        {
            gamepadNavHelper.CaptureRecoilButton();
            return;
        }

        if (gamepadNavHelper)
            StartCoroutine(gamepadNavHelper.SetupNavigation(new List<SpriteButton[]> { navList.ToArray() }));
    }

    /// <summary>
    /// Chooses controller targets from the local action. Trade delegates to the frame's wild card
    /// dropdown. Any other action except ElectronicWarfare targets the open surveillance panel
    /// button, or else the cards in the player's frame, provided the hand holds no joker or the
    /// action is None. A null action matches neither case.
    /// </summary>
    public void SetupGamepadNavigationForPlayerCards()
    {
        switch (localPlayer.currentAction)
        {
            case { actionType: CardGameActionType.Trade }:
                var cardDropdownMenu = localPlayer.playerFrame.GetComponentInChildren<WildCardOptions>();
                cardDropdownMenu.GamepadNavWithTrade(this);
                break;
            case { actionType: not CardGameActionType.ElectronicWarfare }:
                var hasWildCard = localPlayer.hand?.Any(x => x.cardType == Card.CardType.Joker);
                // A null hand makes HasValue false, so only a None action gets through.
                if ((hasWildCard.HasValue && !hasWildCard.Value) ||
                    localPlayer.currentAction is { actionType: CardGameActionType.None })
                    if (
                        localPlayer.cardGame.helpMenu.surveillancePanel.activeSelf &&
                        localPlayer.cardGame.helpMenu.surveillancePanel
                            .GetComponentInChildren<SpriteButton>(false) is { } activeButton)
                    {
                        SetupGamepadNavigation(new List<SpriteButton> { activeButton });
                        gamepadNavHelper.CaptureRecoilButton();
                    }
                    else
                    {
                        // Each card's first child carries its button.
                        var cardButtons = new List<SpriteButton>();
                        for (int index = 0;
                             index < localPlayer.playerFrame.cardsParent.childCount;
                             index++)
                        {
                            var card =
                                localPlayer.playerFrame.cardsParent.GetChild(index);
                            var button = card.GetChild(0).GetComponent<SpriteButton>();
                            cardButtons.Add(button);
                        }

                        SetupGamepadNavigation(cardButtons);
                    }

                break;
        }
    }

    /// <summary>
    /// Targets the frames of other seats that have selected something and whose button is active in
    /// the hierarchy.
    /// </summary>
    public void SetupGamepadNavigationForPlayerFrames()
    {
        // Clear the existing navigation
        ClearGamepadNavigation();

        // Skip if they are not in a bonus turn
        if ((gamepadNavHelper.field_current?.Count ?? -1) < 3)
            return;

        // A missing field_current counts as -1 in the check above, so navigation is cleared and
        // nothing new is set.
        var frames = frameDict.Select(x => x.Value).ToList();
        var newList = new List<SpriteButton>();

        for (int frame = 0; frame < frames.Count; frame++)
        {
            if (frames[frame] == localPlayer.playerFrame ||
                frames[frame].player.selectedIndex == -1)
                continue;

            var frameButton = frames[frame].GetComponentInChildren<SpriteButton>(true);
            if (frameButton != null && frameButton.gameObject.activeInHierarchy) newList.Add(frameButton);
        }

        SetupGamepadNavigation(newList);
    }

    /// <summary>
    /// Cancels the helper's current navigation, and does nothing when there is no helper.
    /// </summary>
    public void ClearGamepadNavigation()
    {
        if (gamepadNavHelper)
        {
            gamepadNavHelper.CancelNavigation();
            StopCoroutine(gamepadNavHelper.SetupNavigation(new List<SpriteButton[]>()));
        }
    }

    /// <summary>
    /// Switches controller use and the cursor of the FlyingDuck under the first frameParent child,
    /// searching inactive objects too. It returns when there is none.
    /// </summary>
    private void SetNavigationActive(bool active)
    {
        var navStick = frameParent.GetChild(0).GetComponentInChildren<FlyingDuck>(true);
        if (navStick == null) return;
        navStick.useController = active;
        navStick.cursor.SetActive(active);
    }

    #endregion
}
