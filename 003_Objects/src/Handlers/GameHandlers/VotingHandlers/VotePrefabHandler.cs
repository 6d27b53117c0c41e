/*
 * Drives one player card on the meeting vote screen: the name, role colours, equipped cosmetics,
 * alive or dead banner, status-effect icons and the grid of votes cast against that player, plus
 * the button that casts a vote for them. ResetDisplay clears the card for each meeting and
 * UpdateVoteDisplay fills in name, colours and cosmetics. GetVoted appends voter ids, and Update
 * rebuilds the vote grid layout on the next frame whenever the vote count differs from
 * masterSyncedVoteCount. DisplayVotedPanel applies the current banner cover and runs a timed
 * reveal coroutine. Vote either sends a server RPC online or, in sandbox, writes the votes locally
 * and advances the game state. A card with isSkipButton set is drawn as "Skip" and bypasses
 * Update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Managers;
using Managers.GameManagers;
using Data;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Objects;
using Utilities;
using Random = UnityEngine.Random;

namespace Handlers.GameHandlers.VotingHandlers
{
    public partial class VotePrefabHandler : MonoBehaviour
    {
        public enum EPlayerAliveStatus : byte
        {
            Alive,
            Found,
            Dead,
            
        }
        
        public enum EBannerCoverType : byte
        {
            None,
            Assassinated,
            Dead,
            HeliumPopped,
            BodyFound
        }

        /// <summary>
        /// The numeric value of each member is written into the animator's "Type" integer by
        /// C_StartKillAnimation, so reordering these members changes which animation plays.
        /// </summary>
        public enum EPlayerKillAnimation : byte
        {
            BodyFound,
            Assassinated,
            HeliumKill
        }

        [Serializable]
        public struct PlayerBannerCoverDisplay
        {
            [SearchableEnum] public EBannerCoverType bannerCover;
            public GameObject[] coverIcons;
        }

        /// <summary>
        /// Holds an alive and a dead colour pair for a role; the two getters pick one colour of the
        /// pair from the isDead flag.
        /// </summary>
        [Serializable]
        public struct PlayerRoleTextDisplay
        {
            public Color textColor;
            public Color backgroundColor;
            public Color textDeadColor;
            public Color backgroundDeadColor;
            public Color roleNameColor;

            public Color GetTextColor(bool isDead) => isDead ? textDeadColor : textColor;

            public Color GetBackgroundColor(bool isDead) => isDead ? backgroundDeadColor : backgroundColor;
        }

        [Serializable]
        public struct PlayerStatusEffectDisplay
        {
            [SearchableEnum] public PlayerStatusEffectIconData.EPlayerStatusEffectIcons statusEffect;
            public GameObject statusIcon;
        }

        /// <summary>
        /// One grid preset for the vote panel. Update applies the first preset in array order whose
        /// minNumberOfPlayers is at or below the vote count, so presets with higher thresholds must
        /// come first to be reachable. For example, with thresholds 7, 5 and 0 in that order, 6
        /// votes skips the first and picks the second.
        /// </summary>
        [Serializable]
        public struct VotedPrefabGridLayout
        {
            public int minNumberOfPlayers;
            public Vector2 cellSize;
            public Vector2 spacing;
            public float maskBottomSize;
            public Vector2 gooseScale;

            /// <summary>
            /// Copies only cellSize and spacing onto the grid; Update sets the grid's padding and
            /// the panel's minimum width separately.
            /// </summary>
            public void SetGridLayout(GridLayoutGroup gridLayout, List<string> votes)
            {
                gridLayout.cellSize = cellSize;
                gridLayout.spacing = spacing;
            }
        }

        [HeaderAttribute("Skip Button")]
        [SerializeField] private bool isSkipButton;
        [SerializeField] private Image[] skipButtonImages;
        
        [HeaderAttribute("Setup")]
        [SerializeField] private SerializableDictionary<RoleType, PlayerRoleTextDisplay> voteCardPlayerTextDict = new SerializableDictionary<RoleType, PlayerRoleTextDisplay>();
        [SerializeField] private PlayerRoleTextDisplay defaultCardPlayerText;
        [SerializeField] private Color defaultTextColor;
        [SerializeField] private Color defaultBackgroundColor;
        [SerializeField] private PlayerStatusEffectDisplay[] statusEffectIcons;
        [SerializeField] private PlayerBannerCoverDisplay[] bannerCoverDisplays;
        [SerializeField] private RectTransform bannerCoverDisplayRect;
        /// <summary>
        /// Translucent white, used as the role-frame colour for living players; dead players get
        /// plain white instead.
        /// </summary>
        private static readonly Color ALIVE_COLOR_OUTLINE = new Color(1f, 1f, 1f, 0.2784314f);
        private static readonly Color DEAD_COLOR_OUTLINE = new Color(1f, 0.2521924f, 0.4087844f, 0.4039216f);

        
        [HeaderAttribute("Animators")]
        [SerializeField] private Animator killAbilityAnimator;
        /// <summary>
        /// Hashed once per instance so the animator calls avoid string lookups on every use.
        /// </summary>
        private readonly int ASSASSINATED_ABILITY_ANIMATOR_PARAM = Animator.StringToHash("Assassinated Ability");
        private readonly int HELIUMKILL_ABILITY_ANIMATOR_PARAM = Animator.StringToHash("Helium Kill Ability");
        /// <summary>
        /// Flipped on every completed C_StartKillAnimation run rather than set, so it reads true
        /// after an odd number of runs; OnDisable uses it to decide whether to clear the animator
        /// bools.
        /// </summary>
        private bool inAnimation;

        [HeaderAttribute("General Refs")]
        [SerializeField] private Image[] outlineBackgrounds;
        [SerializeField] private Button voteButton;
        public TextMeshProUGUI playerName;
        public Image playerNameBackground;
        public TMP_Text roleNameText;
        public Image roleIcon;
        public Image roleFrame;
        [SerializeField] private GameObject roleIconObj;
        [SerializeField] private Image highlight;

        [HeaderAttribute("Votes Against Player Display Refs")]
        [SerializeField] private GridLayoutGroup votedPanel;
        [SerializeField] private RectTransform skippedVotesText;
        [SerializeField] private VotedPrefabGridLayout[] votedPrefabGridLayouts;
        
        [HeaderAttribute("Overlay Icons")]
        [SerializeField] private Image speakerImage;
        [SerializeField] private GameObject statusEffectIcon;
        [SerializeField] private GridLayoutGroup statusEffectIconGrid;
        [SerializeField] private Image disconnectIcon;
        [SerializeField] private GameObject noSpeakImage;
        [SerializeField] private GameObject isSpeakingOuter;
        [SerializeField] private GameObject isChattingImage;
        [SerializeField] private GameObject hasVotedImage;

        [HeaderAttribute("Alive Goose")]
        [SerializeField] private RectTransform gooseView;
        [SerializeField] private Image gooseThumbnail;
        [SerializeField] private GameObject aliveGooseBanner;
        [SerializeField] private GameObject deadGooseBanner;

        //Unlockables
        [SerializeField] private Image hat;
        [SerializeField] private Image clothes;
        [SerializeField] private Image bits;
        [SerializeField] private Image eyes;
        [SerializeField] private Image banner;

        [HeaderAttribute("Sandbox")]
        [SerializeField] private Button swapToPlayerButton;
        [SerializeField] private GameObject sandboxSelectedPlayerOutline;

        [HeaderAttribute("Tutorial")]
        [SerializeField] private GameObject tutorialArrow;
        
        
        /// <summary>
        /// Starts at -1 so the first Update sees a mismatch with the empty vote list (0 versus -1)
        /// and lays out the grid once. ResetDisplay sets it to 0 and raises updateVoteDisplay
        /// directly.
        /// </summary>
        [NonSerialized] public int masterSyncedVoteCount = -1;
        [NonSerialized] public bool updateVoteDisplay;
        private string playerId;
        /// <summary>
        /// Filled by UpdateVoteDisplay; the colour, layout and cosmetic methods read it afterwards,
        /// so UpdateVoteDisplay has to run before them.
        /// </summary>
        private PlayableEntityInfo playerInfo;
        private List<string> votes;
        /// <summary>
        /// Only stored and read back through the preset accessors; ResetDisplay returns it to None
        /// each meeting.
        /// </summary>
        private PlayerStatusEffectIconData.EPlayerStatusEffectIcons presetStatusIcon = PlayerStatusEffectIconData.EPlayerStatusEffectIcons.None;
        private EBannerCoverType currentCoverType = EBannerCoverType.None;
        /// <summary>
        /// Chooses the alive status in SetBannerCover for non-Dead covers: false gives Dead, true
        /// gives Found.
        /// </summary>
        public bool killedThisMeeting = false;
        public bool isReportedBody = false;
        public bool hasVoted;
        public bool hasQuit;
        /// <summary>
        /// Read only by CheckClothesSprite, which raises the clothes pivot to y = 1 when the goose
        /// faces left.
        /// </summary>
        public bool facingRight = true;
        
        /// <summary>The card starts with no votes against its player (ResetDisplay sets them for each meeting).</summary>
        protected void Start() {
            // The null-coalescing assignment keeps a list that ResetDisplay may already have
            // created before Start ran.
            votes ??= new List<string>();
        }
        
        /// <summary>The meeting's card closes: its kill animation, if playing, stops.</summary>
        private void OnDisable() 
        {
            // Halts both the reveal and kill-animation coroutines. A reveal stopped here never
            // reaches the line that unpauses the secondary timer.
            StopAllCoroutines();
            if (inAnimation)
            {
                inAnimation = false;
                StopAnimation();
            }
        }
        
        /// <summary>
        /// Runs every frame for player cards. It keeps the vote panel visible only while votes
        /// exist and redoes the grid layout only when the vote count changed since the previous
        /// frame or a caller raised updateVoteDisplay.
        /// </summary>
        private void Update() 
        {
            if(isSkipButton)
                return;

            // masterSyncedVoteCount holds last frame's count, which is set at the end of this
            // method, so any GetVoted call or list reset since then triggers a relayout.
            if (votes.Count != masterSyncedVoteCount)
                updateVoteDisplay = true;

            votedPanel.gameObject.SetActive(votes.Count > 0);

            var owner = PlayersManager.Instance.GetPlayerEntityFromPlayerEntityByIdInGame(playerId);

            // With fewer votes than grid columns the skipped-votes text is hidden, even between
            // relayouts.
            if (votedPanel.fixedColumnCount > votes.Count)
            {
                skippedVotesText.gameObject.SetActive(false);
            }

            if (updateVoteDisplay)
            {
                // Each vote reserves 10 units of width and no votes reserve none. For example, 3
                // votes with a chosen preset whose maskBottomSize is 0 gives a minWidth of max(0,
                // 30) = 30.
                var valueMinPanelSize = votes.Count != 0 ? 10f : 0f;
                var minimumWidth = 0;

                // minimumWidth stays 0 until a preset matches, so only the first qualifying preset
                // is applied. A preset whose maskBottomSize truncates to 0 lets a later preset
                // also apply and overwrite the grid settings.
                for (var i = 0; i < votedPrefabGridLayouts.Length; i++)
                {
                    if (minimumWidth == 0 && votes.Count >= votedPrefabGridLayouts[i].minNumberOfPlayers)
                    {
                        minimumWidth = (int)votedPrefabGridLayouts[i].maskBottomSize;
                        votedPrefabGridLayouts[i].SetGridLayout(votedPanel, PlayersManager.Instance.allPlayersVotesDic[playerId]);
                    }
                }

                skippedVotesText.gameObject.SetActive(!votedPanel.gameObject);

                votedPanel.GetComponent<LayoutElement>().minWidth =
                    Mathf.Max(minimumWidth, votes.Count * valueMinPanelSize);
                // A row not yet full (fewer votes than columns) gets a 12-unit left pad, and the
                // skipped-votes text shifts with it from x = -5 to x = 7.
                var hasSkippedHorizontalGap = votedPanel.fixedColumnCount > votes.Count ? 12 : 0;
                votedPanel.padding.left = hasSkippedHorizontalGap;
                skippedVotesText.anchoredPosition = new Vector2(-5 + hasSkippedHorizontalGap, 0);

                hasVotedImage.SetActive(votes.Count > 0);

                // Top padding depends on whether the card's owner is a mystery goose and whether
                // the first row is full. A non-mystery owner gets 22 with a full row or 10
                // without; a mystery owner gets 12 with a full row or 0 without. The skip-button
                // term never applies because Update returns early for skip cards.
                votedPanel.padding.top = (owner.IsNotMysteryGoose() && !isSkipButton) switch
                {
                    true when votedPanel.fixedColumnCount <= votes.Count => 22,
                    true => 10,
                    false when votedPanel.fixedColumnCount <= votes.Count => 12,
                    _ => 0
                };
                updateVoteDisplay = false;
            }

            // Recorded after the layout step so the next frame compares against this frame's
            // count.
            masterSyncedVoteCount = votes.Count;
        }
        
        public string GetPlayerId()
        {
            return playerId;
        }

        public void SetPlayerId(string _playerId)
        {
            playerId = _playerId;
        }

        /// <summary>
        /// Refreshes the whole card from current match data. It rebuilds the role colour table,
        /// resolves playerInfo and whether role colours may be shown, applies the name and alive
        /// status, then reapplies the five cosmetic slots.
        /// </summary>
        public void UpdateVoteDisplay()
        {

            var statsMan = LocalStatsManager.Singleton;
            // The role colour table is rebuilt on every call from the chart colours in
            // LocalStatsManager, which overwrites whatever was serialized for these four roles.
            // Each entry sets the dead text and background colours to the same values as the
            // alive ones, so a dead player with a revealed role keeps the role colours from
            // GetTextColor and GetBackgroundColor.
            voteCardPlayerTextDict[RoleType.Goose] = new PlayerRoleTextDisplay
            {
                textColor = new Color(0, 0, 0),
                backgroundColor = statsMan.FindColourForChart(DATourneyManager.TeamColours.Goose),
                textDeadColor = new Color(0, 0, 0),
                backgroundDeadColor = statsMan.FindColourForChart(DATourneyManager.TeamColours.Goose)
            };

            voteCardPlayerTextDict[RoleType.Assassin] = new PlayerRoleTextDisplay
            {
                textColor = new Color(0, 0, 0),
                backgroundColor = statsMan.FindColourForChart(DATourneyManager.TeamColours.Assassin),
                textDeadColor = new Color(0, 0, 0),
                backgroundDeadColor = statsMan.FindColourForChart(DATourneyManager.TeamColours.Assassin)
            };

            voteCardPlayerTextDict[RoleType.Detective] = new PlayerRoleTextDisplay
            {
                textColor = new Color(0, 0, 0),
                backgroundColor = statsMan.FindColourForChart(DATourneyManager.TeamColours.Detective),
                textDeadColor = new Color(0, 0, 0),
                backgroundDeadColor = statsMan.FindColourForChart(DATourneyManager.TeamColours.Detective)
            };

            voteCardPlayerTextDict[RoleType.None] = new PlayerRoleTextDisplay();
            voteCardPlayerTextDict[RoleType.None] = new PlayerRoleTextDisplay
            {
                textColor = new Color(0, 0, 0),
                backgroundColor = statsMan.FindColourForChart(DATourneyManager.TeamColours.Unmarked),
                textDeadColor = new Color(0, 0, 0),
                backgroundDeadColor = statsMan.FindColourForChart(DATourneyManager.TeamColours.Unmarked)
            };

            // Online, the card shows its own player; offline, every card resolves the sandbox bot
            // chosen by sandboxBotIndex, whatever playerId it holds.
            if (ProgressManager.Instance.IsOnlineMode)
            {
                playerInfo = PlayersManager.Instance.GetPlayerEntityInfoFromPlayerEntityListByIdInGame(playerId);
            }
            else
            {
                playerInfo = PlayersManager.Instance.GetPlayerEntityInfoFromPlayerEntityListByIdAssigned(ConnectionManager.Instance.sandboxBotIndex);
            }

            // The local reveal setting is the default; the observer and game-state checks below
            // can override it in either direction.
            var isRevealRoleColor = ProgressManager.Instance.IsOnlineMode ? LocalPlayerData.onlineUnlockablesInfo.revealRoleColorInVotePrefab : LocalPlayerData.unlockablesInfo.revealRoleColorInVotePrefab;
            
            // Observers see role colours in every state except the lobby, intermission, waiting,
            // main-menu and map-voting states. Other players see them from TestingResult onward,
            // which relies on the EGameState enum being ordered so that later states compare
            // greater.
            if (PlayersManager.Instance.localPlayerHP.IsObserver)
                switch (StatsStorage.Instance.observeRoundState)
                {
                    case EGameState.StartLobby:
                    case EGameState.Intermission:
                    case EGameState.Waiting:
                    case EGameState.MainMenu:
                    case EGameState.StartMapVoting:
                        isRevealRoleColor = false;
                        break;
                    default:
                        isRevealRoleColor = true;
                        break;
                }
            else if (NetGameManager.GetGameStateLocal() >= EGameState.TestingResult)
                isRevealRoleColor = true;
            
            // A Missing player counts as dead for the card's colours and banner.
            var isDead = playerInfo.entityState is EPlayableEntityState.Dead or EPlayableEntityState.Missing;
            UpdatePlayerName(isRevealRoleColor, isDead);

            UpdateVoteCosmetics(playerId, BaseUnlockablePrefabHandler.UnlockableType.Hat);
            UpdateVoteCosmetics(playerId, BaseUnlockablePrefabHandler.UnlockableType.Clothes);
            UpdateVoteCosmetics(playerId, BaseUnlockablePrefabHandler.UnlockableType.Bits);
            UpdateVoteCosmetics(playerId, BaseUnlockablePrefabHandler.UnlockableType.Eyes);
            UpdateVoteCosmetics(playerId, BaseUnlockablePrefabHandler.UnlockableType.Banner);
            
            // Runs after UpdatePlayerName, whose SetAliveStatus call always re-enables gooseView,
            // so dead players end with the goose view hidden.
            if (isDead)
            {
                gooseView.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Writes the name line and role text and sets the alive banner. A skip card returns right
        /// after its fixed label. The local player's own card reads "You" unless they are an
        /// observer. Role text is filled only when roles are revealed and the player entity still
        /// exists.
        /// </summary>
        private void UpdatePlayerName(bool isRoleRevealed, bool isDead)
        {
            var ownerPlayerId = PlayersManager.Instance.localEntityHP.id;
            
            if (isSkipButton)
            {
                playerName.text = "Skip";
                playerNameBackground.gameObject.SetActive(false);
                highlight.color = highlight.color.SetAlpha(0);
                roleIconObj.SetActive(true);
                SetAliveStatus(EPlayerAliveStatus.Alive);
                
                return;
            }
            
            // Observers never get the "You" label even on their own card, because the first clause
            // requires a non-observer.
            if (PlayersManager.Instance.localPlayerHP.IsObserver == false && playerId == ownerPlayerId)
            {
                playerName.text = "You";
                
                SetAliveStatus(isDead ? EPlayerAliveStatus.Dead : EPlayerAliveStatus.Alive);
                // The local player's own card never shows the has-voted marker.
                hasVotedImage.SetActive(false);
            }
            else
            {
                playerName.text = playerInfo.playerName;
                
                // For other players a dead player shows as Found only when roles are revealed; a
                // dead player with hidden roles keeps the alive banner, so the card gives away no
                // death.
                SetAliveStatus(isDead ? isRoleRevealed ? EPlayerAliveStatus.Found : EPlayerAliveStatus.Alive : EPlayerAliveStatus.Alive);
            }
            
            // Computes the fixed per-role override colours; the colours actually applied to the
            // card come from GetPlayerDisplayColors below.
            var (useCustomColors, cardTextColor, cardTextBackgroundColor, cardRoleNameTextColor) = GetPlayerOverrideDisplayColors(playerInfo.roleType, isDead);
            
            var (playerTextColor, playerBackgroundColor, roleFrameColor) = GetPlayerDisplayColors(playerInfo.roleType, isRoleRevealed, isDead);

            playerName.color = playerTextColor;
            playerNameBackground.color = playerBackgroundColor;
            roleFrame.color = roleFrameColor;
            voteButton.GetComponent<Image>().color = playerBackgroundColor;
            // The highlight keeps its colour but becomes fully transparent, so selecting the card
            // later only has to raise the alpha.
            highlight.color = highlight.color.SetAlpha(0);
            var playerHP = PlayersManager.Instance.GetPlayerEntityFromPlayerEntityByIdInGame(playerId);
            
            // Without a live entity for this id the name colours stay applied but the role text
            // and icon keep their previous state.
            if (playerHP == null) return;

            if (isRoleRevealed == false)
            {
                roleNameText.text = "";
                roleIcon.enabled = false;
                return;
            }
            
            roleIcon.enabled = true;
            // Only Assassin and Detective have their own text key; every other role, None
            // included, shows the Goose text.
            roleNameText.text = Utility.GetSecondaryTextFromJSON(playerInfo.roleType switch
            {
                RoleType.Assassin => "Text_Assassin",
                RoleType.Detective => "Text_Detective",
                _ => "Text_Goose"
            });
            
            switch (playerInfo.roleType)
            {
                case RoleType.Assassin:
                    if(isRoleRevealed) {
                        if(isSkipButton) SetAliveStatus(EPlayerAliveStatus.Found);
                        return;
                    }
                    
                    return;
                case RoleType.Detective:
                    if(isRoleRevealed) {
                        if(isSkipButton) SetAliveStatus(EPlayerAliveStatus.Found);
                        return;
                    }
                    
                    return;
                default:
                    if(isRoleRevealed) {
                        if(isSkipButton && playerInfo.isMysteryGoose == false)
                            SetAliveStatus(isDead ? EPlayerAliveStatus.Found : EPlayerAliveStatus.Alive);
                        
                        return;
                    }
                    
                    return;
            }
        }
        
        /// <summary>
        /// Returns the name text colour, background colour and role-frame colour, and tints every
        /// skip-button image with the background colour as a side effect. Skip cards and mystery
        /// geese always get the default pair. Revealed roles use the role table, falling back to
        /// defaultCardPlayerText for roles not in it. Hidden roles use the default pair.
        /// </summary>
        private (Color playerTextColor, Color playerBackgroundColor, Color roleFrameColor) GetPlayerDisplayColors(RoleType roleType, bool revealRoleColor, bool isDead)
        {
            Color playerTextColor;
            Color playerBackgroundColor;
            Color roleFrameColor;

            if (isSkipButton || playerInfo.isMysteryGoose)
            {
                playerTextColor = defaultTextColor;
                playerBackgroundColor = defaultBackgroundColor;
                roleFrameColor = isDead ? Color.white : ALIVE_COLOR_OUTLINE;
                foreach (var image in skipButtonImages)
                {
                    image.color = playerBackgroundColor;
                }
                
                return (playerTextColor, playerBackgroundColor, roleFrameColor);
            }
            
            if (revealRoleColor)
            {
                // UpdateVoteDisplay fills Goose, Assassin, Detective and None, so only other role
                // values reach the serialized default here.
                var role = voteCardPlayerTextDict.TryGetValue(roleType, out var playerTextDisplay) ? playerTextDisplay : defaultCardPlayerText;

                playerTextColor = role.GetTextColor(isDead);
                playerBackgroundColor = role.GetBackgroundColor(isDead);
                roleFrameColor = isDead ? Color.white : ALIVE_COLOR_OUTLINE;
                foreach (var image in skipButtonImages)
                {
                    image.color = playerBackgroundColor;
                }
                
                return (playerTextColor, playerBackgroundColor, roleFrameColor);
            }
            
            playerTextColor = defaultTextColor;
            playerBackgroundColor = defaultBackgroundColor;
            roleFrameColor = isDead ? Color.white : ALIVE_COLOR_OUTLINE;
            foreach (var image in skipButtonImages)
            {
                image.color = playerBackgroundColor;
                // The second assignment wins: during a map-selection round the skip images turn
                // cyan, otherwise they keep the background colour.
                image.color = ProgressManager.Instance.IsMapSelectionRound ? Color.cyan : playerBackgroundColor;
            }
            
            return (playerTextColor, playerBackgroundColor, roleFrameColor);
        }

        /// <summary>
        /// Picks a fixed colour per role: Goose and Assassin differ alive and dead, and every other
        /// role uses the hex colour. The tuple flag is false only when that colour, with alpha
        /// forced to 1, equals opaque black. Otherwise it returns the role colour, black text for
        /// dead or white for alive, and white for the role name in both cases.
        /// </summary>
        private (bool useCustomColors, Color playerTextColor, Color playerBackgroundColor, Color playerRoleNameColor) GetPlayerOverrideDisplayColors(RoleType roleType, bool isDead)
        {
            Color role = roleType switch
            {
                RoleType.Goose => isDead ? new Color32(254, 254, 254, 255) : new Color32(48, 119, 180, 255),
                RoleType.Assassin => isDead ? new Color32(51, 47, 47, 255) : new Color32(182, 55, 59, 255),
                _ => ACTools.HexToColor("62AF50"),
            };
            
            return role.SetAlpha(1) == new Color(0, 0, 0) ? (false, default, default, default) : (true, role, isDead ? new Color32(0, 0, 0, 255) : new Color32(255, 255, 255, 255), isDead ? new Color32(255, 255, 255, 255) : new Color32(255, 255, 255, 255));
        }

        /// <summary>
        /// Resolves which cosmetic id to show for one slot and passes it to the matching Check
        /// method. The match's equipped entry is used unless its id is null, in which case the
        /// local player's own equipped entry for that slot is used. Only Hat, Clothes, Banner and
        /// Eyes have a case, so any other type finishes after the lookups without touching an
        /// image.
        /// </summary>
        public void UpdateVoteCosmetics(string userId, BaseUnlockablePrefabHandler.UnlockableType type)
        {
            var activeUnlockable = LocalPlayerData.unlockablesInfo.equippedUnlockables[type];
            
            var unlockableInfo = PlayersManager.Instance.GetPlayerEntityInfoFromPlayerEntityListByIdInGame(userId).equippedUnlockables[type];
                
            // Online mode swaps the local fallback to the online unlockables; offline mode swaps
            // the match entry to the sandbox bot's, matching the player chosen in
            // UpdateVoteDisplay.
            if (ProgressManager.Instance.IsOnlineMode)
            {
                activeUnlockable = LocalPlayerData.onlineUnlockablesInfo.equippedUnlockables[type];
            }
            else
            {
                unlockableInfo = PlayersManager.Instance.GetPlayerEntityInfoFromPlayerEntityListByIdAssigned(ConnectionManager.Instance.sandboxBotIndex).equippedUnlockables[type];
            }
            
            switch (type)
            {
                case BaseUnlockablePrefabHandler.UnlockableType.Hat:
                   if(unlockableInfo.id == null) 
                       unlockableInfo = activeUnlockable;
                   
                   CheckHatSprite(unlockableInfo.id);
                    break;
                case BaseUnlockablePrefabHandler.UnlockableType.Clothes:
                    if(unlockableInfo.id == null) 
                        unlockableInfo = activeUnlockable;
                   
                    CheckClothesSprite(unlockableInfo.id);
                    break;
                case BaseUnlockablePrefabHandler.UnlockableType.Banner:
                    if(unlockableInfo.id == null) 
                        unlockableInfo = activeUnlockable;
                   
                    CheckBannerSprite(unlockableInfo.id);
                    break;
                case BaseUnlockablePrefabHandler.UnlockableType.Eyes:
                    if(unlockableInfo.id == null) 
                        unlockableInfo = activeUnlockable;
                    
                    CheckEyesSprite(unlockableInfo.id);
                    break;
            }
        }
        
        /// <summary>
        /// Shows the clothes sprite for clothesId, hiding the image when the id is null. A map
        /// cosmetic is tried first, then the regular clothes list. If neither matches, the image
        /// keeps its previous enabled state and sprite.
        /// </summary>
        public void CheckClothesSprite(string clothesId)
        {
            if (clothesId == null)
            {
                clothes.enabled = false;
                return;
            }

            var franchise = ProgressManager.Instance.IsOnlineMode ? LocalPlayerData.onlineUnlockablesInfo : LocalPlayerData.unlockablesInfo;
            
            // A map cosmetic matches only when its id equals a map's short name and the franchise
            // list also contains it; it is then looked up in the networking manager's conversion
            // table by its franchise id, and the method returns early, skipping the pivot step.
            foreach (var map in MapDatabase.DA_ALL_MAPS)
            {
                if (clothesId == map.shortName && franchise.DA_FranchiseClothesList.ListContainsNameId(clothesId))
                {
                    clothes.enabled = true;
                    SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.Clothes, NetworkingManager.Instance.mapCosmeticIdToInfoConversion.mapCosmeticIdToClothesInfo[clothesId.GetUnlockableFranchiseId()]);
                    return;
                }
            }

            foreach (var unlockable in franchise.DA_FranchiseClothesList)
            {
                if (clothesId != unlockable.id) continue;

                clothes.enabled = true;
                SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.Clothes, unlockable);
                break;
            }
            
            // The centred pivot applies to skip cards and mystery geese; any other card is then
            // re-pivoted by facing direction.
            clothes.rectTransform.pivot = new Vector2(0.5f, 0.5f);
            if (isSkipButton || playerInfo.isMysteryGoose) return;
            
            clothes.rectTransform.pivot = new Vector2(0.5f, facingRight? 0.5f : 1f);
        }
        
        /// <summary>
        /// Works like CheckClothesSprite but for the hat image, with two differences. A map match
        /// only needs the id to contain a map short name. After a map match the loop breaks instead
        /// of returning, so the plain list scan below still runs and replaces the sprite when an
        /// entry's id equals hatId.
        /// </summary>
        public void CheckHatSprite(string hatId)
        {
            if (hatId == null)
            {
                hat.enabled = false;
                return;
            }
            
            var franchise = ProgressManager.Instance.IsOnlineMode ? LocalPlayerData.onlineUnlockablesInfo : LocalPlayerData.unlockablesInfo;
            
            foreach (var map in MapDatabase.DA_ALL_MAPS)
            {
                if (hatId.Contains(map.shortName) && franchise.DA_FranchiseHatList.ListContainsNameId(hatId))
                {
                    hat.enabled = true;
                    SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.Hat, NetworkingManager.Instance.mapCosmeticIdToInfoConversion.mapCosmeticIdToHatInfo[hatId.GetUnlockableFranchiseId()]);
                    break;
                }
            }
            
            foreach (var unlockable in franchise.DA_FranchiseHatList)
            {
                if (hatId != unlockable.id) continue;
                
                hat.enabled = true;
                SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.Hat, unlockable);
                break;
            }
        }

        /// <summary>
        /// Same lookup as CheckClothesSprite for the eyes image, without the pivot step: exact
        /// map-name match first, then the eyes list, and a null id hides the image.
        /// </summary>
        public void CheckEyesSprite(string eyesId)
        {
            if (eyesId == null)
            {
                eyes.enabled = false;
                return;
            }
            
            var franchise = ProgressManager.Instance.IsOnlineMode ? LocalPlayerData.onlineUnlockablesInfo : LocalPlayerData.unlockablesInfo;
            
            foreach (var map in MapDatabase.DA_ALL_MAPS)
            {
                if (eyesId == map.shortName && franchise.DA_FranchiseEyesList.ListContainsNameId(eyesId))
                {
                    eyes.enabled = true;
                    SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.Eyes, NetworkingManager.Instance.mapCosmeticIdToInfoConversion.mapCosmeticIdToEyesInfo[eyesId.GetUnlockableFranchiseId()]);
                    return;
                }
            }
            
            foreach (var unlockable in franchise.DA_FranchiseEyesList)
            {
                if (eyesId != unlockable.id) continue;
                
                eyes.enabled = true;
                SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.Eyes, unlockable);
                break;
            }
        }
        
        /// <summary>
        /// Same lookup as CheckEyesSprite for the banner image: exact map-name match first, then
        /// the banner list, and a null id hides the image.
        /// </summary>
        public void CheckBannerSprite(string bannerId)
        {
            if (bannerId == null)
            {
                banner.enabled = false;
                return;
            }
            
            var franchise = ProgressManager.Instance.IsOnlineMode ? LocalPlayerData.onlineUnlockablesInfo : LocalPlayerData.unlockablesInfo;
            
            foreach (var map in MapDatabase.DA_ALL_MAPS)
            {
                if (bannerId == map.shortName && franchise.DA_FranchiseBannerList.ListContainsNameId(bannerId))
                {
                    banner.enabled = true;
                    SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.Banner, NetworkingManager.Instance.mapCosmeticIdToInfoConversion.mapCosmeticIdToBannerInfo[bannerId.GetUnlockableFranchiseId()]);
                    return;
                }
            }
            
            foreach (var unlockable in franchise.DA_FranchiseBannerList)
            {
                if (bannerId != unlockable.id) continue;
                
                banner.enabled = true;
                SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.Banner, unlockable);
                break;
            }
        }

        /// <summary>
        /// Sets the slot's image to the sprite whose tier equals the unlockable's current tier. The
        /// loops do not break, so the last matching entry wins; with no match the image keeps its
        /// old sprite.
        /// </summary>
        private void SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType type, UnlockableInfo unlockable)
        {
            switch (type)
            {
                case BaseUnlockablePrefabHandler.UnlockableType.Hat:
                    foreach (var upgradeSprite in unlockable.upgradeSprites)
                    {
                        if (upgradeSprite.tier == unlockable.tier)
                            hat.sprite = upgradeSprite.sprite;
                    }
                    break;
                case BaseUnlockablePrefabHandler.UnlockableType.Clothes:
                    foreach (var upgradeSprites in unlockable.upgradeSprites) {
                        if(upgradeSprites.tier == unlockable.tier)
                            clothes.sprite = upgradeSprites.sprite;
                    }
                    break;
                case BaseUnlockablePrefabHandler.UnlockableType.Banner:
                    foreach (var upgradeSprite in unlockable.upgradeSprites)
                    {
                        if (upgradeSprite.tier == unlockable.tier)
                            banner.sprite = upgradeSprite.sprite;
                    }
                    break;
                case BaseUnlockablePrefabHandler.UnlockableType.Bits:
                    foreach (var upgradeSprite in unlockable.upgradeSprites)
                    {
                        if (upgradeSprite.tier == unlockable.tier)
                            bits.sprite = upgradeSprite.sprite;
                    }
                    break;
                case BaseUnlockablePrefabHandler.UnlockableType.Eyes:
                    foreach (var upgradeSprite in unlockable.upgradeSprites)
                    {
                        if (upgradeSprite.tier == unlockable.tier)
                            eyes.sprite = upgradeSprite.sprite;
                    }
                    break;
            }
        }

        /// <summary>
        /// Switches the goose thumbnail between alive and dead presentation and always makes the
        /// goose view visible. Skip cards are forced to Alive. Found and Dead look the same: the
        /// thumbnail's height delta goes to +40, the dead banner shows and the role icon hides.
        /// Alive uses -40 and the alive banner.
        /// </summary>
        private void SetAliveStatus(EPlayerAliveStatus aliveStatus)
        {
            gooseView.gameObject.SetActive(true);

            if (isSkipButton)
                aliveStatus = EPlayerAliveStatus.Alive;
            
            if(aliveStatus is not EPlayerAliveStatus.Alive) {
                gooseThumbnail.rectTransform.sizeDelta = new Vector2(0, 40);
                aliveGooseBanner.SetActive(false);
                deadGooseBanner.SetActive(true);
                roleIconObj.SetActive(false);
            } else {
                gooseThumbnail.rectTransform.sizeDelta = new Vector2(0, -40);
                aliveGooseBanner.SetActive(true);
                deadGooseBanner.SetActive(false);
                roleIconObj.SetActive(true);
            }
        }

        /// <summary>
        /// Rearranges the card for the chat view or the vote view by moving the vote panel and name
        /// in sibling order and setting fixed anchors and sizes. The chat view is 150 by 215 with a
        /// 51-unit goose and no banners. The vote view is 150 by 200 with an 80-unit goose, and its
        /// cosmetics are reapplied. Mystery geese hide the goose view in both.
        /// </summary>
        public void UpdateCardForView(bool chatView)
        {
            if(chatView) {
                // The chat view never animates the vote button; the vote view below animates it
                // only while it is interactable.
                voteButton.GetComponent<AnimatedButton>().isAnimating = false;

                votedPanel.transform.SetAsFirstSibling();
                playerName.rectTransform.SetAsLastSibling();
                
                playerName.rectTransform.anchoredPosition = new Vector2(6, 6);
                playerName.rectTransform.sizeDelta = new Vector2(138, 18);

                playerNameBackground.enabled = true;
                playerNameBackground.rectTransform.anchoredPosition = new Vector2(0, -10.7f);
                playerNameBackground.rectTransform.anchorMax = new Vector2(0.5f, 0);
                playerNameBackground.rectTransform.anchorMin = new Vector2(0.5f, 0);
                playerNameBackground.rectTransform.sizeDelta = new Vector2(150, 45);

                statusEffectIconGrid.enabled = true;
                GetComponent<RectTransform>().sizeDelta = new Vector2(150f, 215);

                gooseView.anchoredPosition = new Vector2(0, 1);
                gooseView.sizeDelta = new Vector2(51, 51);
                aliveGooseBanner.SetActive(false);
                deadGooseBanner.SetActive(false);
                gooseView.gameObject.SetActive(!playerInfo.isMysteryGoose);
                
                return;
            }
            
            GetComponent<RectTransform>().sizeDelta = new Vector2(150f, 200);
            
            voteButton.GetComponent<AnimatedButton>().isAnimating = voteButton.interactable;
            
            gooseView.gameObject.SetActive(!playerInfo.isMysteryGoose);
            gooseView.anchoredPosition = new Vector2(0, -40);
            gooseView.sizeDelta = new Vector2(80, 80);
            
            votedPanel.transform.SetAsLastSibling();
            playerName.rectTransform.SetAsFirstSibling();
            
            playerName.rectTransform.anchoredPosition = new Vector2(0, -17.5f);
            playerName.rectTransform.sizeDelta = new Vector2(140, 35);
            
            playerNameBackground.rectTransform.anchoredPosition = new Vector2(0, -127.5f);
            playerNameBackground.rectTransform.anchorMax = new Vector2(0.5f, 0);
            playerNameBackground.rectTransform.anchorMin = new Vector2(0.5f, 0);
            playerNameBackground.rectTransform.sizeDelta = new Vector2(150, 65);
            
            UpdateVoteCosmetics(playerId, BaseUnlockablePrefabHandler.UnlockableType.Hat);
            UpdateVoteCosmetics(playerId, BaseUnlockablePrefabHandler.UnlockableType.Clothes);
            UpdateVoteCosmetics(playerId, BaseUnlockablePrefabHandler.UnlockableType.Bits);
            UpdateVoteCosmetics(playerId, BaseUnlockablePrefabHandler.UnlockableType.Eyes);
            UpdateVoteCosmetics(playerId, BaseUnlockablePrefabHandler.UnlockableType.Banner);
        }

        /// <summary>
        /// Records the cover type and shows only the icons of the matching display entry. The
        /// anchored position is rewritten per entry, so the last entry in bannerCoverDisplays
        /// decides it: 0 when that entry is None or Dead, 20 otherwise.
        /// </summary>
        private void SetBannerCover(EBannerCoverType bannerCoverType)
        {
            currentCoverType = bannerCoverType;
            skippedVotesText.gameObject.SetActive(false);
            
            foreach (var bannerCoverData in bannerCoverDisplays)
            {
                bannerCoverDisplayRect.anchoredPosition = new Vector2(0, bannerCoverData.bannerCover is EBannerCoverType.None or EBannerCoverType.Dead ? 0 : 20);
                foreach (var icon in bannerCoverData.coverIcons)
                {
                    icon.SetActive(bannerCoverData.bannerCover == bannerCoverType);
                   
                    // These checks sit inside the icon loop, so they repeat for every icon of
                    // every entry. A Dead cover also reshows the skipped-votes text and forces the
                    // Dead banner. Other non-None covers use Dead or Found from killedThisMeeting.
                    if (currentCoverType == EBannerCoverType.Dead)
                    {
                        skippedVotesText.gameObject.SetActive(true);
                        SetAliveStatus(EPlayerAliveStatus.Dead);
                    }
                    else if(bannerCoverType != EBannerCoverType.None)
                        SetAliveStatus(!killedThisMeeting ? EPlayerAliveStatus.Dead : EPlayerAliveStatus.Found);

                    // Because this is inside the icon loop, a non-None cover starts one
                    // kill-animation coroutine per icon across all entries; for example, 2 entries
                    // with 2 icons each start 4. A HeliumPopped cover also starts a helium
                    // animation on each pass.
                    if (bannerCoverType != EBannerCoverType.None)
                        StartKillAnimation(isReportedBody ? EPlayerKillAnimation.BodyFound : EPlayerKillAnimation.Assassinated);
                    if (bannerCoverType == EBannerCoverType.HeliumPopped)
                        StartKillAnimation(EPlayerKillAnimation.HeliumKill);
                }
            }
        }

        /// <summary>
        /// Clears both kill bools so the animator leaves either kill animation; the "Type" integer
        /// is left as it was.
        /// </summary>
        public void StopAnimation()
        {
            killAbilityAnimator.SetBool(ASSASSINATED_ABILITY_ANIMATOR_PARAM, false);
            killAbilityAnimator.SetBool(HELIUMKILL_ABILITY_ANIMATOR_PARAM, false);
        }
        
        public void CheckIfRejoined() {
            // A player who quit and is not dead is restored.
            if(hasQuit == false || IsDead()) return;
            
            roleIconObj.SetActive(true);
            hasQuit = false;
        }
        
        /// <summary>
        /// Controls the disconnect icon. Observers, and anyone spectating a different player, leave
        /// it unchanged. A dead local player hides it on every card but their own. Otherwise it
        /// shows, then hides again when a replicated controller owned by this card's player is
        /// found, which also hides the no-speak image.
        /// </summary>
        public void CheckIfDisconnected()
        {
            if (PlayersManager.Instance.localPlayerHP.IsObserver || (SpectateHandler.Instance.ObserveTarget != null && SpectateHandler.Instance.ObserveTarget.id != playerId)) return;
            
            if (PlayersManager.Instance.localPlayerHP.IsAlive() == false && PlayersManager.Instance.localPlayerHP.id != playerId)
            {
                if(disconnectIcon != null) disconnectIcon.gameObject.SetActive(false);
                return;
            }
            
            if(disconnectIcon != null) disconnectIcon.gameObject.SetActive(true);

            // The icon stays visible only when no controller in controllersRepConnections has this
            // card's player as owner.
            foreach (var player in NetworkingManager.Instance.controllersRepConnections) {
                if(player.GetComponent<NMyController>().GetOwnerId() == playerId) {
                    noSpeakImage.SetActive(false);
                    if(disconnectIcon != null) disconnectIcon.gameObject.SetActive(false);
                    return;
                }
            }
        }
        
        /// <summary>
        /// Acts only on the local entity's own card: it disables its vote button and hides the
        /// skipped-votes, disconnect, no-speak and chatting markers. Other cards are left
        /// unchanged.
        /// </summary>
        public void CheckIfMissing()
        {
            void ApplyChanges()
            {
                voteButton.interactable = false;
                skippedVotesText.gameObject.SetActive(false);
                if(disconnectIcon != null) disconnectIcon.gameObject.SetActive(false);
                noSpeakImage.SetActive(false);
                isChattingImage.SetActive(false);
            }

            if (PlayersManager.Instance.localEntityHP.id == playerId)
            {
                ApplyChanges();
                return;
            }
        }

        public void SetSpeaker()
        {
            speakerImage.color = Color.white;
            isSpeakingOuter.gameObject.SetActive(true);
        }

        public void UnsetSpeaker()
        {
            speakerImage.color = Color.clear;
            isSpeakingOuter.gameObject.SetActive(false);
        }

        public void SetReportedBody(bool isReported)
        {
            isReportedBody = isReported;
        }

        /// <summary>
        /// The quit flag and the role icon move together, so a disconnected card shows the role
        /// icon; CheckIfRejoined later clears the flag and keeps the icon on.
        /// </summary>
        public void SetDisconnected(bool value)
        {
            hasQuit = value;
            roleIconObj.SetActive(value);
        }

        public void IsSpeaking(bool value)
        {
            noSpeakImage.SetActive(!value);
        }
        
        public bool IsDisconnected()
        {
            return hasQuit;
        }

        /// <summary>Whether the card's player is dead in the match.</summary>
        public bool IsDead()
        {
            return GameManager.Instance != null && GameManager.Instance.GetPlayerEntity(playerId) is Handlers.GameHandlers.PlayerHandlers.PlayableEntity player && player.IsDead;
        }

        public bool WasKilledDuringMeeting()
        {
            return killedThisMeeting;
        }
        
        /// <summary>
        /// Casts the local player's vote for this card's player. Offline it fills the vote lists
        /// directly and moves the game to TestingResult. Online it sends one RPC per card until
        /// hasVoted is cleared by UnsetHasVoted, ResetDisplay or RoundReset.
        /// </summary>
        public void Vote()
        {
            SetReportedBody(false);
            
            // Vote ids come from a map keyed by player id; sandbox swaps in a separate map of fake
            // ids.
            var vid = DataManager.USERS_MATCH_DATA_VID;
            if (ProgressManager.Instance.IsOnlineMode == false)
            {
                //Sandbox
                vid = DataManager.FAKE_ONLINE_MATCH_DATA_VID;
                
                var sandboxGame = GameplayManager.Instance as SandboxGameplayManager;
                sandboxGame.bot1Voted = true;
                
                // The sandbox path appends the local entity's id to every player's list in
                // allPlayersVotesDic, not only this card's player's, before refreshing this card
                // and advancing the state.
                foreach (var vote in PlayersManager.Instance.allPlayersVotesDic)
                {
                    vote.Value.Add(vid[PlayersManager.Instance.localEntityHP.id]);
                }
                
                votedPanel.gameObject.SetActive(true);
                UpdateVoteDisplay();
                
                GameManager.Instance.NextState(EGameState.TestingResult);
                return;
            }
            
            //Online
            if (hasVoted) return;
            // Set before the RPC so a second press cannot send a duplicate vote while the server
            // call is in flight.
            hasVoted = true;
            
            // This local variable shadows the field. It is true when this card's player maps to an
            // empty vote id, and the RPC then names the owner client id as the target instead of a
            // vote id.
            var isSkipButton = vid[playerId] == string.Empty;
            NManager.VoteServerRpc(isSkipButton, PlayersManager.Instance.localEntityHP.id, isSkipButton ? NManager.OwnerClientId.ToString() : vid[playerId]);
        }

        public void OnVoted()
        {
        }

        public void SetHasVoted()
        {
            hasVoted = true;
        }
        
        public void UnsetHasVoted()
        {
            hasVoted = false;
        }
        
        /// <summary>
        /// Appends without checking duplicates, so the same voter added twice counts twice in
        /// GetVoteCount and in Update's layout.
        /// </summary>
        public void GetVoted(string voterId)
        {
            votes.Add(voterId);
        }

        public int GetVoteCount()
        {
            return votes.Count;
        }

        public GridLayoutGroup GetVotedPanel()
        {
            return votedPanel;
        }
        
        public VotedPrefabGridLayout[] GetVotedPrefabGridLayouts()
        {
            return votedPrefabGridLayouts;
        }

        public int GetValidVotesCount()
        {
            return GameManager.Instance.sandboxNonBotVotingCount;
        }

        /// <summary>
        /// Linear scan of the vote list; cheap because a vote list holds at most the player count.
        /// </summary>
        public bool WasVotedBy(string id)
        {
            return votes.Any(voterId => id == voterId);
        }
        
        /// <summary>
        /// Reapplies the stored banner cover, which may restart kill animations, then starts the
        /// timed reveal; StopAllCoroutines in OnDisable cancels the reveal if the card closes
        /// first.
        /// </summary>
        public void DisplayVotedPanel(float displayTime)
        {
            SetBannerCover(currentCoverType);
            StartCoroutine(SuspensefulRevealCoroutine(displayTime));
        }

        /// <summary>
        /// Applies a grid preset by vote count: 7 or 8 votes use index 2, 5 or 6 use index 1 and
        /// every other count uses index 0, so 7 or 8 votes need at least three presets. It then
        /// waits displayTime in scaled time, so a zero timeScale stalls the wait. Finally it
        /// unpauses the secondary timer, stops kill animations and hides the vote panel.
        /// </summary>
        private IEnumerator SuspensefulRevealCoroutine(float displayTime)
        {
            var visibleGrid = votes.Count switch
            {
                8 or 7 => 2,
                6 or 5 => 1,
                _ => 0
            };
            
            votedPrefabGridLayouts[visibleGrid].SetGridLayout(votedPanel, PlayersManager.Instance.allPlayersVotesDic[playerId]);

            var elapsedTime = 0f;
            
            while (elapsedTime < displayTime)
            {
                elapsedTime += Time.deltaTime;
                yield return null;
            }
            
            // The gameplay timer resumes only after the full reveal time has passed; the reveal
            // coroutine is the only code here that clears the pause.
            GameplayManager.Instance.isSecondaryTimerPaused = false;
            
            StopAnimation();
            
            votedPanel.gameObject.SetActive(false);
        }

        /// <summary>
        /// Returns the card to its start-of-meeting state. The vote list is replaced with a new
        /// list, and the vote count is set to 0 with the relayout flag raised so the next Update
        /// redraws the grid. The status icons, banner cover, speaker and kill animations are
        /// cleared too.
        /// </summary>
        public void ResetDisplay()
        {
            // Clearing these before SetBannerCover(None) leaves no stale kill or report state for
            // a later DisplayVotedPanel.
            killedThisMeeting = false;
            isReportedBody = false;

            presetStatusIcon = PlayerStatusEffectIconData.EPlayerStatusEffectIcons.None;
            
            hasVoted = false;
            voteButton.interactable = true;

            // A new list replaces the old one instead of clearing it, unlike RoundReset, which
            // clears the same list in place.
            votes = new List<string>();
            updateVoteDisplay = true;
            masterSyncedVoteCount = 0;
            
            highlight.color = highlight.color.SetAlpha(0);

            statusEffectIcon.SetActive(false);
            foreach (var statusEffect in statusEffectIcons)
            {
                statusEffect.statusIcon.SetActive(false);
            }
            
            votedPanel.gameObject.SetActive(false);
            
            SetBannerCover(EBannerCoverType.None);
            UnsetSpeaker();
            speakerImage.gameObject.SetActive(true);
            
            voteButton.GetComponent<AnimatedButton>().isAnimating = true;
            
            // Runs after the general interactable = true, so the local player's own card always
            // ends non-interactable.
            if (playerId == PlayersManager.Instance.localEntityHP.id)
            {
                voteButton.interactable = false;
            }

            noSpeakImage.SetActive(false);

            StopAnimation();
        }

        /// <summary>
        /// Empties the vote list in place and clears the voted and reported flags; the display and
        /// layout are left untouched until Update notices the count change.
        /// </summary>
        public void RoundReset()
        {
            votes.Clear();
            hasVoted = false;
            isReportedBody = false;
        }

        public bool IsStatusIconActive()
        {
            return statusEffectIcon.activeSelf;
        }
        
        /// <summary>
        /// The parameter named roleIcon shadows the roleIcon image field. None hides every effect
        /// icon, shrinks the card to 150 by 150 and shows the goose view. Any other value grows the
        /// card to 150 by 225, hides the goose view and turns on each display entry whose effect is
        /// among the values GetItemFlags yields for the argument.
        /// </summary>
        public void SetStatusIcon(PlayerStatusEffectIconData.EPlayerStatusEffectIcons roleIcon)
        {
            if (roleIcon == PlayerStatusEffectIconData.EPlayerStatusEffectIcons.None)
            {
                statusEffectIcon.SetActive(false);
                foreach (var statusEffect in statusEffectIcons) 
                    statusEffect.statusIcon.SetActive(false);
                statusEffectIconGrid.enabled = false;

                GetComponent<RectTransform>().sizeDelta = new Vector2(150, 150);
                gooseView.gameObject.SetActive(true);
            } else {
                GetComponent<RectTransform>().sizeDelta = new Vector2(150, 225);
                statusEffectIconGrid.enabled = true;
                statusEffectIconGrid.transform.parent.gameObject.SetActive(true);
                
                gooseView.gameObject.SetActive(false);
                
                statusEffectIcon.SetActive(true);
                // The inner break stops at the first matching flag; entries with no match keep
                // their current state, which ResetDisplay or a None call clears.
                foreach (var statusEffect in statusEffectIcons) {
                    foreach (var status in roleIcon.GetItemFlags()) {
                        if(status == statusEffect.statusEffect) {
                            statusEffect.statusIcon.SetActive(true);
                            break;
                        }
                    }
                }
            }
        }

        public bool HasPresetStatusIcon()
        {
            return presetStatusIcon != PlayerStatusEffectIconData.EPlayerStatusEffectIcons.None;
        }

        public void SetPresetStatusIcon(PlayerStatusEffectIconData.EPlayerStatusEffectIcons _presetStatusIcon)
        {
            presetStatusIcon = _presetStatusIcon;
        }
        
        public PlayerStatusEffectIconData.EPlayerStatusEffectIcons GetPresetStatusIcon() => presetStatusIcon;

        public bool IsSkipButton() => isSkipButton;

        /// <summary>
        /// Makes the button pressable only for the player being spectated, and never for the local
        /// player's own card or for a player the local player has already voted for.
        /// </summary>
        public void CheckToSetVoteButtonInteractableGuess()
        {
            if (playerId == PlayersManager.Instance.localEntityHP.id || votes.Contains(PlayersManager.Instance.localEntityHP.id))
            {
                SetVoteButtonInteractable(false);
                return;
            }

            if (SpectateHandler.Instance.ObserveTarget != null)
            {
                 var targetIsValidGuessSelection = SpectateHandler.Instance.ObserveTarget.id == playerId;
                 SetVoteButtonInteractable(targetIsValidGuessSelection);
            }
            else
            {
                SetVoteButtonInteractable(false);
            }
        }

        /// <summary>
        /// Online, a card is pressable when it shows the spectated player; without a spectate
        /// target an Assassin may press only their own card and everyone else none. In sandbox a
        /// dead observer may press only their own card. Otherwise a card is pressable during
        /// gameplay when the local bot is set and either it is the skip card or this card has not
        /// voted yet.
        /// </summary>
        public void CheckToSetVoteButtonInteractableNormal()
        {
            if (ProgressManager.Instance.IsOnlineMode)
            {
                if (SpectateHandler.Instance.ObserveTarget != null)
                {
                    SetVoteButtonInteractable(SpectateHandler.Instance.ObserveTarget.id == playerId);
                }
                else if (PlayersManager.Instance.localPlayerInfo.roleType == RoleType.Assassin)
                {
                    SetVoteButtonInteractable(PlayersManager.Instance.localEntityHP.id == playerId);
                    return;
                }
                else
                {
                    SetVoteButtonInteractable(false);
                    return;
                }
            }
            else
            {
                //sandbox
                //if observing then allow for local player to use graveyard voting
                if (PlayersManager.Instance.localPlayerHP.IsObserver && PlayersManager.Instance.localPlayerHP.IsAlive() == false)
                {
                    SetVoteButtonInteractable(playerId == PlayersManager.Instance.localEntityHP.id);
                    return;
                }
                
                SetVoteButtonInteractable((isSkipButton || hasVoted == false) && (GameManager.Instance.isGameplayState && PlayersManager.Instance.localBotHP == true));
            }
        }

        /// <summary>
        /// Applies interactability with role rules. A None-role local entity gets an interactable
        /// button without the press animation. Otherwise the button animates only for Goose, and a
        /// None-role entity is never left interactable. For example, interactable true for an
        /// Assassin enables the button without animation.
        /// </summary>
        public void SetVoteButtonInteractable(bool interactable)
        {
            //allow for None role
            if(interactable && (PlayersManager.Instance.localEntityHP.roleType == RoleType.None))
            {
                voteButton.GetComponent<AnimatedButton>().isAnimating = false;
                voteButton.interactable = true;
                return;
            }
            
            voteButton.GetComponent<AnimatedButton>().isAnimating = interactable && PlayersManager.Instance.localEntityHP.roleType == RoleType.Goose;
            voteButton.interactable = interactable && (PlayersManager.Instance.localEntityHP.roleType != RoleType.None);
        }
        
        public Button GetVoteButton() {
            return voteButton;
        }

        public Image GetHighlight()
        {
            return highlight;
        }

        //KillAnimation-----------------------------------------------------------------------------

        public void StartKillAnimation(EPlayerKillAnimation animation, float delayToStart = 0)
        {
            // Kill animations run as a coroutine so they can wait out the delay and frame steps in
            // C_StartKillAnimation.
            StartCoroutine(C_StartKillAnimation(animation, delayToStart));
        }
        
        private IEnumerator C_StartKillAnimation(EPlayerKillAnimation animation, float delayToStart)
        {
            // The delay uses real time and ignores timeScale, unlike the reveal wait; the frame
            // after it lets other same-frame changes settle before the animator is touched.
            yield return new WaitForSecondsRealtime(delayToStart);
            yield return null;
            
            // Assassinated drives its own bool; BodyFound and HeliumKill both drive the helium
            // bool and are told apart only by this "Type" integer.
            killAbilityAnimator.SetInteger("Type", (int)animation);

            // When inAnimation is set, the bool is dropped to false and held for one frame before
            // being set true again, so a repeat request restarts the animation instead of leaving
            // the bool already true.
            if (inAnimation) killAbilityAnimator.SetBool(animation switch
            {
                EPlayerKillAnimation.Assassinated => ASSASSINATED_ABILITY_ANIMATOR_PARAM,
                _ => HELIUMKILL_ABILITY_ANIMATOR_PARAM
            }, false);
            
            yield return null;
            // Toggled rather than set, so two runs in a row leave it false even though the
            // animator bool was set true both times.
            inAnimation = !inAnimation;
            
            killAbilityAnimator.SetBool(animation switch
            {
                EPlayerKillAnimation.Assassinated => ASSASSINATED_ABILITY_ANIMATOR_PARAM,
                _ => HELIUMKILL_ABILITY_ANIMATOR_PARAM
            }, true);
        }

        public void SetSandboxOutlineActive(bool active) => sandboxSelectedPlayerOutline.SetActive(active);
        
        /// <summary>
        /// The button's parent container is shown or hidden along with the button's interactable
        /// state, so a hidden swap button can never be pressed.
        /// </summary>
        public void SetSandboxSwappable(bool _active)
        {
            swapToPlayerButton.transform.parent.gameObject.SetActive(_active);
            swapToPlayerButton.interactable = _active;
        }

        /// <summary>
        /// Sandbox swap of the local player onto this card's entity. The sandbox bot index is
        /// picked first, then the method returns if no player has been sent yet. With a local
        /// controller, the stats of the two players are swapped, then the controllers trade owners:
        /// the local controller takes this card's player id and the replicated controller that had
        /// the old owner takes the new bot's id.
        /// </summary>
        public void SwapToEntity()
        {
            ConnectionManager.Instance.sandboxBotIndex = ControllerRedistributionHelper.Instance.GetUnassignedBotMatchDataIndex(this.GetComponent<NMyController>());
            if (!GameManager.Instance.isPlayerSent)
            {
                return;
            }
            if (GameManager.Instance.localController != null)
            {
                // Looked up after sandboxBotIndex was reassigned, so this is the newly chosen
                // bot's info, not the previous one's.
                var localPlayerInfo = PlayersManager.Instance.GetPlayerEntityInfoFromPlayerEntityListByIdAssigned(ConnectionManager.Instance.sandboxBotIndex);
                var myEntityPlayerInfoForLocalChanges = PlayersManager.Instance.GetPlayerEntityInfoFromPlayerEntityListByIdInGame(playerId);
                StatsStorage.Instance.AllotSwappedPlayers(localPlayerInfo, myEntityPlayerInfoForLocalChanges);

                if (PlayersManager.Instance.localController != null)
                {
                    // The old owner id is captured before overwriting so the matching replicated
                    // controller can be found; ulong.Parse throws if the player id is not a
                    // decimal number.
                    ulong oldid = PlayersManager.Instance.localController.ownerId;
                    PlayersManager.Instance.localController.ownerId = ulong.Parse(myEntityPlayerInfoForLocalChanges.id);
                    NMyController oldLocalPlayerControllersRepConnection = null;
                    foreach (var cntr in NetworkingManager.Instance.controllersRepConnections)
                    {
                        if (cntr.GetComponent<NMyController>().ownerId == oldid)
                        {
                            oldLocalPlayerControllersRepConnection = cntr.GetComponent<NMyController>();
                            break;
                        }
                    }

                    if (oldLocalPlayerControllersRepConnection != null)
                    {
                        oldLocalPlayerControllersRepConnection.ownerId =
                            ulong.Parse(localPlayerInfo.id);
                    }
                }

                // The letterbox animation plays only when a local controller existed and the swap
                // went through.
                GameplayManager.Instance.StartLetterboxAnim();
            }
        }
    }
}
