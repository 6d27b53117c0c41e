/*
 * Runs the draft screen where each player slot picks a role in turn. Initialize builds one row per
 * slot, with the local player's row first. MyTurn then opens the role grid and timer for the local
 * player, and OtherPlayersTurn locks the panel while another slot picks. SetChosenPlayers records
 * picks in selections and updates nameplates, and Disconnect and Reconnect relabel rows. Role
 * buttons report clicks through Choose, which tracks selectedRole. IPicked writes the chosen or
 * claimed role into the chat button's text and ends the turn. DraftRoleHandler reaches this panel
 * through the static Instance, so that reference is only valid between Awake and OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Objects.PlayerRoles;
using PhotonHashtable = ExitGames.Client.Photon.Hashtable;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Handlers.GameHandlers
{
    public class DraftPanelHandler : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy; DraftRoleHandler reads it to reach this panel, so
        /// it is null outside this object's lifetime.
        /// </summary>
        public static DraftPanelHandler Instance;
        /// <summary>
        /// Maps each player slot to its role. It stays null until the first SetChosenPlayers call
        /// fills every slot; after that, each call updates only one slot.
        /// </summary>
        private Dictionary<int, RoleType> selections;
        private const string random = "?????";
        [Header("UI")]
        [SerializeField] private ScrollRect playerScrollView;
        [SerializeField] private DraftPlayerHandler playerPrefab;
        [SerializeField] private float spacing;
        [SerializeField] private float rowHeight;
        /// <summary>
        /// Each container's layouts array is indexed by player count, so it needs an entry for
        /// every count passed to SetupPlayers.
        /// </summary>
        [SerializeField] private RolePanelDynamicContainer<GridLayoutGroup> roleContainer;
        [SerializeField] private RolePanelDynamicContainer<TextMeshProUGUI> roleDescText;
        [SerializeField] private DraftRoleHandler rolePrefab;
        [SerializeField] private MainUIButtonHandler confirmButton;
        [SerializeField] private CanvasGroup cv;
        [SerializeField] private DraftTransitionHandler draftTransitionHandler;
        public GameObject chatButton;
        [SerializeField] private RolePanelDynamicContainer<TextMeshProUGUI> turnText;
        public Sprite randomSprite;
        [SerializeField] private TextMeshProUGUI timerText;
        [SerializeField] private Button topArrow;
        [SerializeField] private Button bottomArrow;
        [SerializeField] private Sprite[] topArrowSprites;
        [SerializeField] private Sprite[] bottomArrowSprites;
        /// <summary>
        /// Written by ArrowPressed: false once the scroll reaches either end, true otherwise.
        /// </summary>
        private bool pageShifted;
        [SerializeField] private Image buttonBase;
        [Header("Sounds")]
        [SerializeField] private AudioClip yourTurn;
        [SerializeField] private AudioClip start;
        [SerializeField] private AudioClip terminated;
        [SerializeField] private AudioClip playerSelect;
        private AudioSource audioSource;
        [SerializeField] private AudioSource musicSource;

        [Header("Gamepad")]
        [SerializeField] private GamepadNavHelper gamepadNavHelper;
        [SerializeField] private Button helpButton;
        
        [System.Serializable]
        private struct RolePanelDynamicContainer<T>
        {
            public T item;
            public Vector3[] layouts;
        }

        /// <summary>
        /// One row per player slot, keyed by slot index; SetupPlayers destroys and rebuilds it.
        /// </summary>
        private Dictionary<int, DraftPlayerHandler> draftPlayers = new Dictionary<int, DraftPlayerHandler>();
        private List<DraftRoleHandler> draftRoles = new List<DraftRoleHandler>();
        /// <summary>
        /// Slot whose turn it is. UpdateHighlights and IPicked read it, and IPicked does nothing
        /// while it is negative.
        /// </summary>
        private int currentTurn;
        private int myPlayer;
        private int playerCount;
        private RoleType selectedRole;
        private DraftRoleHandler roleHandler;
        [System.NonSerialized]
        public bool iChoseRandom;
        [System.NonSerialized]
        public bool gameReady;
        /// <summary>
        /// Slots that fully disconnected; MyTurn removes option values that match these ids.
        /// </summary>
        private List<int> disconnects = new List<int>();
        
        private string disconnected => LocalizationLanguageHandler.GetLocalizedString("player_status_disconnected");
        
        /// <summary>
        /// Silences background music and flags the draft as running; OnDestroy reverses both, so
        /// the two must stay paired. The transition overlay starts visible until StartDraft hides
        /// it.
        /// </summary>
        private void Awake()
        {
            Instance = this;
            audioSource = GetComponent<AudioSource>();
            MusicHandler.Instance.TurnOff(true);
            DraftRoomStuff.isDraftRunning = true;
            
            SetupTransition(true);
        }
        
        private void OnDestroy()
        {
            MusicHandler.Instance.TurnOn(true);
            DraftRoomStuff.isDraftRunning = false;
            Instance = null;
        }

        /// <summary>
        /// Plays the clip only if the source is idle, so overlapping cues are dropped rather than
        /// stacked. The loop runs only when number is 3 or more; with the default 2, or the 1 used
        /// by PlayStartAfterDelay, it is skipped and the final check alone decides.
        /// </summary>
        public void PlaySound(AudioClip clip, int number = 2)
        {
            for (var i = 2; i < number; i++)
            {
                if (audioSource.isPlaying) continue;
                audioSource.PlayOneShot(clip);
                return;
            }
            if (!audioSource.isPlaying)
                audioSource.PlayOneShot(clip);
        }
        
        /// <summary>
        /// Ignores the local slot. A partial disconnect only appends the localized disconnected tag
        /// to the row's name. A full one records the slot and asks the gamepad helper to refresh
        /// its player list; it then disables the row if it is still shown, and otherwise the master
        /// client calls PickSlot on the chat button.
        /// </summary>
        public void Disconnect(int id, bool fullDC)
        {
            if (id == myPlayer) return;
            
            if (!fullDC)
            {
                draftPlayers[id].playerNameText.text = $"{draftPlayers[id].PlayerName} {disconnected}";
            } else
            {
                disconnects.Add(id);
                gamepadNavHelper.updatePlayers = true;
                if (draftPlayers[id].gameObject.activeSelf)
                {
                    draftPlayers[id].Disable();
                }
                else
                {
                    if(PhotonNetwork.IsMasterClient)
                        chatButton.GetComponent<MainUIButtonHandler>().PickSlot();
                }
            }
        }
        
        public void Reconnect(int id, int status)
        {
            if (id == myPlayer) return;
            
            // Puts the status number after the player's name, replacing any disconnected tag.
            draftPlayers[id].playerNameText.text = $"{draftPlayers[id].PlayerName} {status}";
        }

        public void Starting()
        {
        }

        /// <summary>
        /// Does nothing while the panel is inactive in the hierarchy. Stores the local slot and
        /// slot count, which ArrowPressed, SetChosenPlayers and MyTurn rely on later, then rebuilds
        /// all rows and scrolls the list back to the top.
        /// </summary>
        public void Initialize(int myPlayer, int playerCount, 
            bool force = false, string[] playerNames = null)
        {
            if (!gameObject.activeInHierarchy) return;
            this.myPlayer = myPlayer;
            this.playerCount = playerCount;

            gameReady = false;
            
            SetupPlayers(myPlayer, playerCount, playerNames);
            playerScrollView.verticalNormalizedPosition = 1;
        }

        public void ArrowPressed(bool down)
        {
            if(!gameObject.activeInHierarchy) return;
            // Scrolling applies only with more than five rows, which after SetupPlayers means
            // playerCount - 5 is at least 1 in the step below.
            if (draftPlayers.Count <= 5) return;

            // Each press moves one row: the step is 1/(playerCount - 5) of the normalized range,
            // clamped to 0..1. With 6 players the step is 1. One press down from 1 reaches 0;
            // floor(0 * 1) is 0, so pageShifted turns false. One press up from 0 reaches 1; ceil(1
            // * 1) = 1 ≥ 1, so it turns false as well.
            float scrollPosition = playerScrollView.verticalNormalizedPosition;
            pageShifted = true;

            if(down)
            {
                scrollPosition = Mathf.Max(0, scrollPosition - 1f / (playerCount - 5f));
                
                if(Mathf.FloorToInt(scrollPosition * (playerCount - 5)) == 0)
                {
                    pageShifted = false;
                }
            } else
            {
                scrollPosition = Mathf.Min(1, scrollPosition + 1f / (playerCount - 5f));
                
                if(Mathf.CeilToInt(scrollPosition * (playerCount - 5)) >= playerCount - 5 )
                {
                    pageShifted = false;
                }
            }
            playerScrollView.verticalNormalizedPosition = scrollPosition;
        }
        
        public void SetupTransition(bool setup)
        {
            draftTransitionHandler.gameObject.SetActive(setup);
        }
        
        /// <summary>
        /// Hides the transition overlay and plays the start cue after a two-second delay.
        /// </summary>
        public void StartDraft()
        {
            StartCoroutine(PlayStartAfterDelay(2));
            draftTransitionHandler.gameObject.SetActive(false);
        }
        
        /// <summary>
        /// Returns at once for zero players. Otherwise it applies the layout presets for this
        /// player count and destroys all old rows. It then creates the local player's row first, so
        /// it heads the list, followed by every other slot in index order.
        /// </summary>
        private void SetupPlayers(int myPlayer, int playerCount, string[] playerNames = null)
        {
            if (playerCount == 0) return;
            DraftPanelHandler.Instance.roleContainer.item.cellSize = new(roleContainer.layouts[playerCount].x, roleContainer.layouts[playerCount].z);
            DraftPanelHandler.Instance.roleContainer.item.spacing = new(roleContainer.layouts[playerCount].y, roleContainer.layouts[playerCount].y);
            roleDescText.item.fontSize = roleDescText.layouts[playerCount].x;
            roleDescText.item.lineSpacing = roleDescText.layouts[playerCount].y;
            roleDescText.item.rectTransform.anchoredPosition = new Vector2(0, roleDescText.layouts[playerCount].z);

            foreach (var player in draftPlayers)
            {
                Destroy(player.Value.gameObject);
            }
            draftPlayers = new Dictionary<int, DraftPlayerHandler>();
            
            var selfInstance = Instantiate(playerPrefab, playerScrollView.content);
            // The local row is labelled as yourself and drawn white. Names come from playerNames
            // when given, else from the Photon player list at the same index, so either source
            // needs an entry for every slot.
            selfInstance.InitializePlayer(myPlayer, "Name_" + LocalizationLanguageHandler.GetLocalizedString("draft_you"),
                playerNames != null ? playerNames[myPlayer] : PhotonNetwork.PlayerList[myPlayer].NickName,
                "#ffffff", myPlayer);
            selfInstance.transform.localScale = Vector3.one;
            draftPlayers.Add(myPlayer, selfInstance);

            int labelIndex = 0;
            for (int i = 0; i < playerCount; i++)
            {
                //Skip if ourselves since we've already taken care of that
                if (i == myPlayer) continue;

                // Other slots are numbered from 1, skipping the local one: with myPlayer 2 and
                // four players, slots 0, 1 and 3 get labels 1, 2 and 3.
                string actorName = "Name_" + LocalizationLanguageHandler.GetLocalizedString("draft_label") + (++labelIndex);

                // Colour alternates by slot parity, the same rule MyTurn and OtherPlayersTurn use
                // for the turn label.
                Color teamColor = GameData.DRAFT_COLORS[i % 2];

                var newPlayer = Instantiate(playerPrefab, playerScrollView.content);
                newPlayer.InitializePlayer(i, actorName,
                    playerNames != null ? playerNames[i] : PhotonNetwork.PlayerList[i].NickName,
                    "#" + ColorUtility.ToHtmlStringRGB(teamColor), myPlayer);
                newPlayer.transform.localScale = Vector3.one;
                draftPlayers.Add(i, newPlayer);
            }
        }
        
        /// <summary>
        /// chosenPlayers keys are slot numbers as strings, parsed as bytes. The first call seeds
        /// selections for every slot with type, except that full and partial disconnects get NONE
        /// and are passed to Disconnect. Later calls set only the slot of the first key. Every key
        /// then gets its nameplate set to type, and for any role other than NONE the master client
        /// calls PickSlot once per key.
        /// </summary>
        public void SetChosenPlayers(Dictionary<string, byte> chosenPlayers,
            RoleType type, int[] dcPlayers, int[] halfDCPlayers)
        {
            var dcs = new List<int>();
            var halfDCs = new List<int>();
            dcs.AddRange(dcPlayers);
            halfDCs.AddRange(halfDCPlayers);
            
            if (selections == null)
            {
                selections = new Dictionary<int, RoleType>();
                for (int i = 0; i < playerCount; i++)
                {
                    if (dcs.Contains(i) || halfDCs.Contains(i))
                    {
                        selections[i] = RoleType.NONE;
                        if (dcs.Contains(i))
                            Disconnect(i, true);
                        else
                            Disconnect(i, false);
                    }
                    else
                        selections[i] = type;
                }
            }
            else
            {
                selections[byte.Parse(chosenPlayers.First().Key)] = type;
            }

            foreach(var cp in chosenPlayers)
            {
                int playerSlot = byte.Parse(cp.Key);

                draftPlayers[playerSlot].SetNameplate(type, true);
                
                if(PhotonNetwork.IsMasterClient && type != RoleType.NONE)
                    chatButton.GetComponent<MainUIButtonHandler>().PickSlot();
            }

        }

        /// <summary>
        /// Starts the local player's turn and returns without changes if every option is NONE.
        /// Otherwise it sizes the role grid for the real options, enables input and colours the
        /// turn label by turn parity. The timer uses currentTime when given (not -1) and the full
        /// time otherwise; 75 seconds shows as 1:15.
        /// </summary>
        public void MyTurn(short[] options, int turn, int time, int currentTime = -1)
        {
            var avaliableOptions = options.Where(x => (x != (short)RoleType.NONE)).ToList();
            if (avaliableOptions.Count == 0) return;
            
            UpdateRolePanelLayout(avaliableOptions.Count());
            
            PlaySound(yourTurn);
            
            UpdateHighlights(true);
            EventSystem.current.SetSelectedGameObject(null);
            cv.blocksRaycasts = true;
            chatButton.GetComponent<MainUIButtonHandler>().PickSlot();
            turnText.item.color = GameData.DRAFT_COLORS[turn % 2];
            turnText.item.text = LocalizationLanguageHandler.GetLocalizedString("draft_label") +
                (turn + 1) + " - " + LocalizationLanguageHandler.GetLocalizedString("draft_action");

            // Rebuilds the rows if none exist yet, using the stored slot count and Photon names.
            if (playerScrollView.content.childCount == 0)
                SetupPlayers(myPlayer, playerCount);

            gamepadNavHelper.updatePlayers = true;
            StartCoroutine(SetupDraftNavigation(true));
            
            int timer;
            if (currentTime != -1)
            {
                Starting();
                timer = currentTime;
            } else
                timer = time;
            timerText.text = $"{timer / 60:0}:{timer % 60:00}";
            timerText.color = Color.white;

            // Removes every option whose value equals the id of a fully disconnected slot.
            var listed = options.Where(a => disconnects.Contains(a)).ToList();

            foreach (var a in listed)
                options = options.Where(val => val != a).ToArray();

            foreach (var role in draftRoles)
            {
               role.GenerateRole(false);
            }

            // The count is taken on the filtered array, which may still hold NONE entries. With
            // exactly one entry left, it is picked automatically as an on-team, non-final choice.
            if (options.Count() != 1) return;
            
            Choose((RoleType) options[0], false, false, true);
        }

        /// <summary>
        /// Fits the role grid to a fixed width of three 175-wide cells plus two gaps. Under four
        /// items the cells widen to fill it: with spacing 20 the width is 565, so two items get
        /// cells of (565 - 20) / 2 = 272.5. From four items up the gap is recomputed instead. A
        /// negative gap falls back to the serialized spacing: spacing 20 and four items give (565 -
        /// 700) / 3 = -45, so 20 is used.
        /// </summary>
        private void UpdateRolePanelLayout(int numberOfItems)
        {
            if (numberOfItems < 4)
            {
                // Calculate totalWidth based on a row height of 175
                float totalWidth = (175 * 3) + (spacing * 2);

                // Calculate cell width including fitting spacing for specific rows
                float cellWidth = (totalWidth - (spacing * (numberOfItems - 1))) / numberOfItems;

                // Set the new width and height for each element
                roleContainer.item.cellSize = new Vector2(cellWidth, rowHeight);
            }
            else
            {
                float totalWidth = (175 * 3) + (spacing * 2);
            
                // Calculate spacing based on item count
                float spacingModifier = (totalWidth - (175 * numberOfItems)) / (numberOfItems - 1);
                if(spacingModifier < 0) spacingModifier = spacing;

                // Set new spacing for items
                roleContainer.item.spacing = new Vector2(spacingModifier, spacing);
            }
            
        }

        /// <summary>
        /// Puts the panel into waiting mode. All row highlights go off, or the panel closes if
        /// currentTurn has no row. The end cue plays, input and gamepad navigation are disabled,
        /// and the turn label and timer show the other slot's turn in the same format as MyTurn.
        /// </summary>
        public void OtherPlayersTurn(int turn, int time, bool isOnTeam, int currentTime = -1)
        {
            UpdateHighlights(false);
            StopCoroutine("PlayStartAfterDelay");
            PlaySound(terminated); 
            cv.blocksRaycasts = false;
            gamepadNavHelper.enabled = false;
            GameObject eventSystem = EventSystem.current.gameObject;
            eventSystem.SetActive(false);
            eventSystem.SetActive(true);
            chatButton.GetComponent<MainUIButtonHandler>().PickSlot();
            turnText.item.color = GameData.DRAFT_COLORS[turn % 2];
            turnText.item.text = LocalizationLanguageHandler.GetLocalizedString("draft_label") +
                (turn + 1) + " - " + LocalizationLanguageHandler.GetLocalizedString("draft_waiting");
            if (isOnTeam)
            {
                Choose(RoleType.NONE, false, false, false);
            }
            if (currentTime != -1)
                timerText.text = $"{currentTime / 60:0}:{currentTime % 60:00}";
            else
                timerText.text = $"{time / 60:0}:{time % 60:00}";
            timerText.color = Color.white;
        }
        

        /// <summary>
        /// Handles a role pick. On the master client, an on-team non-final call first checks the
        /// current selection against each recorded role through UpdateRoleInfo, then makes type the
        /// selected role and caches its enabled button. ASSASSIN from outside the team does the
        /// same on any client. A random pick then just sets iChoseRandom and stops there. Only a
        /// final pick (isEnd) ends the turn: it refreshes gamepad focus, reopens the chat slot and
        /// stops the panel taking input.
        /// </summary>
        public void Choose(RoleType type, bool random, bool isEnd, bool isOnTeam )
        {
            if (isOnTeam && !isEnd)
            {
                if (PhotonNetwork.IsMasterClient)
                {
                    foreach (var chosenRole in selections)
                    {
                        UpdateRoleInfo(DraftRoomStuff.Roles[type],
                            chosenRole.Value, chosenRole.Value != RoleType.NONE ? 
                            draftRoles.Find(x => x.button.enabled && x.role == chosenRole.Value) : null);
                    }
                    
                    this.selectedRole = type;
                    roleHandler = draftRoles.Find(x => x.button.enabled && x.role == this.selectedRole);
                }
            }
            
            if (type == RoleType.ASSASSIN && !isOnTeam)
            {
                foreach (var chosenRole in selections)
                {
                    UpdateRoleInfo(DraftRoomStuff.Roles[type],
                        chosenRole.Value, chosenRole.Value != RoleType.NONE ? 
                        draftRoles.Find(x => x.button.enabled && x.role == chosenRole.Value) : null);
                }
                
                this.selectedRole = type;
                roleHandler = draftRoles.Find(x => x.button.enabled && x.role == this.selectedRole);
            }
            
            if(random)
            {
                iChoseRandom = true;
                return;
            }
            
            if (!isEnd) return;
            
            gamepadNavHelper.updatePlayers = true;
            StartCoroutine(SetupDraftNavigation(false));
            chatButton.GetComponent<MainUIButtonHandler>().OpenSlot();
            cv.blocksRaycasts = false;
        }

        /// <summary>
        /// Started by StartDraft; once the delay passes, plays the start cue if the audio source is
        /// idle.
        /// </summary>
        IEnumerator PlayStartAfterDelay(float delay)
        {
            yield return new WaitForSeconds(delay);
            PlaySound(start, 1);
        }
        
        public void Fail()
        {
            chatButton.GetComponent<MainUIButtonHandler>().OpenSlot();
        }

        /// <summary>
        /// Announces the local pick in the chat button's text and ends the turn. It does nothing if
        /// currentTurn is negative or the current draft step offers at most one real option.
        /// overrideRole 0 names and commits selectedRole. 1 names a random one of four roles but
        /// still commits selectedRole. Any other value is cast to RoleType, named and committed.
        /// </summary>
        public void IPicked(int overrideRole)
        {
            if (currentTurn < 0) return;
            int[] avaliableOptions = DraftRoomStuff.Gameplay[DraftRoomStuff.DraftSequence[currentTurn]].Options;

            if (avaliableOptions.Count(x => (RoleType)x != RoleType.NONE) <= 1) return;

            Fail();

            switch (overrideRole)
            {
                //Regular Chat
                case 0:
                {
                    // Switching the nested label to overflow mode keeps the longer message from
                    // being truncated.
                    chatButton.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<TMP_Text>().overflowMode = TextOverflowModes.Overflow;
                    string name = LocalizationLanguageHandler.GetLocalizedString("name_" + selectedRole);
                    chatButton.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<TMP_Text>().text =
                        LocalizationLanguageHandler.GetLocalizedString("draft_iamrole", new []{name});
                    Choose(selectedRole, false, true, false);
                    return;
                }
                //Lie
                case 1:
                {
                    chatButton.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<TMP_Text>().overflowMode = TextOverflowModes.Overflow;
                    var lieArray = new[] { RoleType.ARTHUR, RoleType.PERCIVAL, RoleType.MORGANA, RoleType.MORDRED };
                    var role = lieArray[Random.Range(0, lieArray.Length)];
                    string name = LocalizationLanguageHandler.GetLocalizedString("name_" + role);
                    chatButton.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<TMP_Text>().text =
                        LocalizationLanguageHandler.GetLocalizedString("draft_iamrole", new []{name});
                    Choose(selectedRole, false, true, false);
                    return;
                }
                default:
                {
                    chatButton.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<TMP_Text>().overflowMode = TextOverflowModes.Overflow;
                    string name = LocalizationLanguageHandler.GetLocalizedString("name_" + (RoleType)overrideRole);
                    chatButton.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<TMP_Text>().text =
                        LocalizationLanguageHandler.GetLocalizedString("draft_iamrole", new []{name});
                    Choose((RoleType)overrideRole, false, true, false);
                    return;
                }
            }
        }

        public void TurnOffAllRoleHighlights()
        {
            foreach (var role in draftRoles)
            {
                role.UpdateHighlight(false);
            }
        }

        /// <summary>
        /// Clears selectedRole when role equals it and that role's button is missing or disabled;
        /// any other role leaves the selection untouched.
        /// </summary>
        public void UpdateRoleInfo(GGDRole ggdRole, RoleType role, 
            DraftRoleHandler handler)
        {
            if (role == this.selectedRole)
            {
                if (handler == null || !handler.button.enabled)
                {
                    this.selectedRole = RoleType.NONE;
                }
            }
        }

        /// <summary>
        /// Reports the panel's own active flag, regardless of whether its parents are active.
        /// </summary>
        public bool IsPanelOpen()
        {
            return gameObject.activeSelf;
        }
        
        /// <summary>
        /// Resets the per-turn UI: description text, confirm and help buttons, scroll position,
        /// selection and role highlights.
        /// </summary>
        private void ClosePanels()
        {
            roleDescText.item.text = "";
            confirmButton.gameObject.SetActive(false);
            helpButton.gameObject.SetActive(false);
            playerScrollView.verticalNormalizedPosition = 1;
            selectedRole = RoleType.NONE;
            TurnOffAllRoleHighlights();
        }
        
        public void ClosePanel()
        {
            gameObject.SetActive(false);
        }
        
        /// <summary>
        /// Points every row's navigation button at itself in all four directions, so directional
        /// input cannot move focus off it. Cancel stays locked unless the local player chose
        /// randomly.
        /// </summary>
        private void SetupGamepadNavigation(bool setup, bool myTurn = false)
        {
            foreach (var item in draftPlayers)
            {
                var navigation = item.Value.navButton.navigation;
                navigation.mode = Navigation.Mode.Explicit;
                navigation.selectOnUp = item.Value.navButton;
                navigation.selectOnDown = item.Value.navButton;
                navigation.selectOnLeft = item.Value.navButton;
                navigation.selectOnRight = item.Value.navButton;
                item.Value.navButton.navigation = navigation;
            }
            gamepadNavHelper.topLayer = false;
            gamepadNavHelper.cancelLock = !iChoseRandom;
        }

        
        /// <summary>
        /// Waits two frames, then moves gamepad focus to the helper's first object, so UI changes
        /// made in the calling frame take effect first.
        /// </summary>
        IEnumerator SetupDraftNavigation(bool myTurn)
        {
            yield return null;
            yield return null;
            gamepadNavHelper.MoveToGameObject(0);
        }
        
        /// <summary>
        /// Enabling rebuilds row navigation and refocuses after two frames; disabling resets the
        /// helper's UI first. In both cases the helper's enabled flag is set last.
        /// </summary>
        public void EnableNavigation(bool enable)
        {
            if (enable)
            {
                SetupGamepadNavigation(true, true);
                StartCoroutine(SetupDraftNavigation(true));
            }
            else
                gamepadNavHelper.ResetUI();

            gamepadNavHelper.enabled = enable;
        }

        /// <summary>
        /// Highlights only the row of currentTurn, and only when connected is true. If currentTurn
        /// has no row, the draft counts as over: gameReady is set and the panel closes.
        /// </summary>
        private void UpdateHighlights(bool connected)
        {
            if (!draftPlayers.ContainsKey(currentTurn))
            {
                gameReady = true;
                ClosePanel();
                return;
            }
            
            foreach (var player in draftPlayers)
            {
                player.Value.UpdateHighlight(player.Key == currentTurn && connected);
            }
        }
    }
}
