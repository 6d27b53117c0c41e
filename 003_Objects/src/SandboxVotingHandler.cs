/*
 * Runs the sandbox controls of the meeting screen: pausing the meeting timer to enter entity
 * selection, stepping a preview through the voting entities, casting skip-all or self votes, and
 * drawing the previewed entity's cosmetics, name and role. ToggleMeetingTimer is the central
 * switch. It flips the local isTimerPaused flag, updates the vote, entity and timer buttons,
 * notifies the game-mode handler, and writes the flag into VotingManager.SelectingEntity.
 * FixedUpdate keeps the pause state, the sandbox component group and the entity outlines in line
 * with SelectingEntity on each physics step. Update maps number keys to the same actions as the
 * buttons. OnEnable hooks the entity display onto the game-mode handler's OnSandboxTabUI delegate,
 * and OnDisable clears it.
 */
using Managers.GameManagers;
using System;
using Handlers.GameHandlers.VotingHandlers;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class SandboxVotingHandler : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private VotingPanelHandler votingPanelHandler;

    [Header("Goose UI")]
    [SerializeField] private Image gooseThumbnail;
    [SerializeField] private Image bits, eyes, hat, clothes, banner;
    [SerializeField] private TMP_Text playerName;
    [SerializeField] private Image playerNameBackground;
    [SerializeField] private TMP_Text roleNameText;
    [SerializeField] private Image roleIcon;
    [SerializeField] private Image roleFrame;
    [SerializeField] private bool facingRight;

    [Header("Components")]
    [SerializeField] private GameObject sandboxComponentParent;
    [SerializeField] private Button skipMeetingPhase;
    [SerializeField] private Button toggleMeetingTimer;
    [SerializeField] private Sprite[] toggleTimerSprites;
    [SerializeField] private Button skipAllVoteButton;
    [SerializeField] private Image skipAllVoteShadow;
    [SerializeField] private Image skipAllVoteHighlight;
    [SerializeField] private Button selfVoteButton;
    [SerializeField] private Image selfVoteShadow;
    [SerializeField] private Image selfVoteHighlight;
    [SerializeField] private Button nextEntityButton;
    [SerializeField] private Button prevEntityButton;
    [SerializeField] private Color[] skipButtonColors;

    /// <summary>
    /// Entity currently drawn by PlayerUI_SetPlayer; a repeat call with the same entity is ignored.
    /// </summary>
    private Objects.PlayableEntityInfo playerInfo;
    /// <summary>
    /// Local copy of the pause state. ToggleMeetingTimer flips it, and PanelOpened resyncs it from
    /// the game-mode handler.
    /// </summary>
    private bool isTimerPaused;
    /// <summary>
    /// Position in the combined list of player entries followed by extra vote entries.
    /// SwitchToNextEntity moves it and may park it one past either end.
    /// </summary>
    private int nextEntityIndex;

    private void OnEnable()
    {
        if (GameManager.Instance != null && GameManager.Instance.GetGameModeHandler() != null)
        {
            // Register PanelOpened to GamemodeHandler's delegate for the player UI
            GamemodeHandler gamemodeHandler = GameManager.Instance.GetGameModeHandler();
            // Plain assignment replaces whatever the delegate held before, and the += then adds
            // the refresh as a second handler, so opening the tab runs PanelOpened and then
            // PlayerUI_RefreshUI.
            gamemodeHandler.OnSandboxTabUI = PanelOpened;
            gamemodeHandler.OnSandboxTabUI += PlayerUI_RefreshUI;
        }
    }

    private void OnDisable()
    {
        if (GameManager.Instance != null && GameManager.Instance.GetGameModeHandler() != null)
        {
            GamemodeHandler gamemodeHandler = GameManager.Instance.GetGameModeHandler();
            // Setting null removes both handlers added in OnEnable, along with anything else
            // registered on the delegate.
            gamemodeHandler.OnSandboxTabUI = null;
        }
    }

    // Check if the meeting timer is paused, if not we can pause it and focus on entity selection
    private void FixedUpdate()
    {
        if (!GameManager.Instance.GameStarted)
            return;

        VotingManager votingManager = GameManager.Instance.GetVotingManager();
        // The auto-skip check runs only while the mode allows no-goose spawn behavior and the skip
        // counter is not -1. Writing -1 below makes it fire once, until the counter is set to
        // another value again.
        if (GameManager.Instance.GetGameModeHandler().AllowNoGooseSpawnBehavior() && votingManager.GetSkipMeetingVotes() != -1)
        {
            // Counts the entries that test true in the full player list, then in the alive list.
            int p = 0;
            foreach (var item in GameManager.Instance.GetPlayers())
            {
                if (item)
                    ++p;
            }

            int v = 0;
            foreach (var avp in votingManager.GetAlivePlayers())
            {
                if (avp)
                    ++v;
            }

            // Compares the alive count with 40% of all players. With 5 players the bar is 2.0, so
            // 2 alive players pass and 1 does not.
            bool EnoughVotes = (float)v >= (float)p * 0.4f;

            if (EnoughVotes)
            {
                votingManager.SetSkipMeetingVotes(-1);
                SkipMeetingPhase();
            }
        }

        // When the mode lets the timer be paused, selecting an entity keeps the timer paused and
        // the sandbox group visible, and leaving selection undoes both.
        if (GameManager.Instance.GetGameModeHandler().MeetingTimerPausable())
        {
            if (GameManager.Instance.GetVotingManager().SelectingEntity)
            {
                // Pausing goes through ToggleMeetingTimer, so the local flag, the button art, the
                // game-mode handler and SelectingEntity change together.
                if (!GameManager.Instance.GetVotingManager().IsTimerPaused())
                    ToggleMeetingTimer();

                if (sandboxComponentParent && !sandboxComponentParent.activeSelf)
                    sandboxComponentParent.SetActive(true);

                // With HUDDisabled false, the skip-all and self-vote buttons follow
                // skipMeetingPhase.interactable while selecting, and entity outlines are switched
                // off.
                RefreshSandboxOutlines(false);
            }
            else
            {
                if (GameManager.Instance.GetVotingManager().IsTimerPaused())
                    ToggleMeetingTimer();

                if (sandboxComponentParent && sandboxComponentParent.activeSelf)
                    sandboxComponentParent.SetActive(false);

                RefreshSandboxOutlines(true);
            }
        }
        else
        {
            // Modes without a pausable timer are brought back to a running timer and a hidden
            // sandbox group.
            if (GameManager.Instance.GetVotingManager().IsTimerPaused())
                ToggleMeetingTimer();

            if (sandboxComponentParent && sandboxComponentParent.activeSelf)
                sandboxComponentParent.SetActive(false);

            RefreshSandboxOutlines(true);
        }
    }

    private void Update()
    {
        if (PhotonRoom.IsSandbox())
        {
            // Key 0 steps backward and key 1 steps forward through entities, but only while the
            // next-entity button is shown.
            bool entityButtonsActive = nextEntityButton.gameObject.activeSelf;

            if (nextEntityButton != null && Keyboard.current.digit0Key.wasPressedThisFrame && entityButtonsActive)
            {
                SwitchToNextEntity(false);
            }
            else if (prevEntityButton != null && Keyboard.current.digit1Key.wasPressedThisFrame && entityButtonsActive)
            {
                SwitchToNextEntity(true);
            }

            GamemodeHandler gamemodeHandler = GameManager.Instance.GetGameModeHandler();

            // The remaining keys act only during entity selection in a mode with a pausable timer.
            if (!gamemodeHandler.MeetingTimerPausable() || !GameManager.Instance.GetVotingManager().SelectingEntity)
                return;

            // Each vote branch returns at once, so at most one vote is cast per frame and the
            // timer keys are not read on that frame.
            if (skipAllVoteButton != null && (Keyboard.current.digit2Key.wasPressedThisFrame || Keyboard.current.digit3Key.wasPressedThisFrame))
            {
                SendSkipAllVote();
                return;
            }

            if (selfVoteButton != null && (Keyboard.current.digit4Key.wasPressedThisFrame || Keyboard.current.digit5Key.wasPressedThisFrame))
            {
                SendSelfVote();
                return;
            }


            // Keys 6 and 7 always toggle the timer, while 8 and 9 toggle it only when the
            // next-entity button is assigned.
            if (Keyboard.current.digit6Key.wasPressedThisFrame || Keyboard.current.digit7Key.wasPressedThisFrame
                || (nextEntityButton != null && Keyboard.current.digit8Key.wasPressedThisFrame) || (nextEntityButton != null && Keyboard.current.digit9Key.wasPressedThisFrame))
            {
                ToggleMeetingTimer();
            }


            // Key 9 reaches both blocks, so the timer toggles above and again inside
            // SkipMeetingPhase.
            if (Keyboard.current.digit9Key.wasPressedThisFrame)
            {
                SkipMeetingPhase();
            }
        }
    }

    /// <summary>
    /// Runs through OnSandboxTabUI when the tab opens. It resyncs the local pause flag from the
    /// game-mode handler, allows entity stepping only while the timer runs, and sets the timer
    /// button art to match.
    /// </summary>
    public void PanelOpened()
    {
        GamemodeHandler gamemodeHandler = GameManager.Instance.GetGameModeHandler();

        // Check the timer pause state for rendering
        bool timerPaused = gamemodeHandler.IsMeetingTimerPaused();
        isTimerPaused = timerPaused;

        SetEntityButtonsInteractable(!timerPaused);

        // Add sandbox components
        if (gamemodeHandler.AllowNoGooseSpawnBehavior() && sandboxComponentParent != null)
            sandboxComponentParent.SetActive(true);

        SetTimerButtonState(timerPaused);
    }

    public void PlayerUI_RefreshUI()
    {
        if (PhotonRoom.IsSandbox())
        {
            // Shows the local player's own entity, taken from the voting panel's health manager.
            Objects.PlayableEntityInfo localPlayer = votingPanelHandler.healthManager.playableEntityInfo;

            if (localPlayer == null)
                return;

            PlayerUI_SetPlayer(localPlayer, null);
        }
    } 

    public void PlayerUI_SetPlayer(Objects.PlayableEntityInfo info, VotePrefabHandler voteUI)
    {
        // Because a repeat is skipped, cosmetic changes on the same entity are not redrawn until
        // another entity is shown in between.
        if (info == null || info == playerInfo)
            return;

        VotingManager votingManager = GameManager.Instance.GetVotingManager();

        playerInfo = info;
        // The entity's side, cast to int, indexes the color arrays here, for the role frame and
        // for the fallback icon below.
        playerNameBackground.color = votingManager.playerNameBackgroundColor[(int)info.playerClass.side];

        // VISUALS
        Objects.PlayerCosmetics.Visual visual = info.visual;
        // Pieces are applied base first, then hats, clothes, eyes and banner. Base and eyes both
        // set the thumbnail, so the eyes step's sprite wins, and the face block further down
        // overwrites it again.
        Objects.UnlockableInfo visualUnlockable = visual.GetUnlockable();
        Objects.UnlockableInfo hatUnlockablevisual = visual.GetHatUnlockable();
        Objects.UnlockableInfo eyesUnlockablevisual = visual.GetEyesUnlockable();
        Objects.UnlockableInfo clothesUnlockablevisual = visual.GetClothesUnlockable();

        //   BASE //
        PlayerUI_SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.Goose, visualUnlockable);

        //   HATS //
        PlayerUI_SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.Hats, hatUnlockablevisual);

        //   CLOTHES //
        PlayerUI_SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.Clothes, clothesUnlockablevisual);

        //   ACCESSORIES //
        PlayerUI_SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.Eyes, eyesUnlockablevisual);

        //   BANNER //
        PlayerUI_SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.Banners, visual.GetBannerUnlockable());

        //   WING COLOR //
        bits.color = votingManager.wingColor[(int)visual.wingColor];

        //   FACING RIGHT //
        if (facingRight != visual.facingRight)
        {
            facingRight = visual.facingRight;
            // This block runs only when the stored facing differs. The label's scale is built from
            // this object's x scale after this line has already changed it.
            GetComponent<RectTransform>().localScale = new Vector3((visual.facingRight ? 1f : -1f) * transform.localScale.x, transform.localScale.y, transform.localScale.z);
            playerName.gameObject.GetComponent<RectTransform>().localScale = new Vector3((visual.facingRight ? 1f : -1f) * transform.localScale.x, transform.localScale.y, transform.localScale.z);
        }

        //   OFFSET //
        playerName.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(visual.cosmeticOffset.x, visual.cosmeticOffset.y, 0);

        //   INITIALIZE //
        playerName.text = info.playerName;
        // A face index outside eyeSprites logs an error and falls back to entry 0. With 4 sprites,
        // faceID 4 takes that path.
        if (visual.faceID >= 0 && visual.faceID < votingManager.eyeSprites.Length)
        {
            gooseThumbnail.sprite = votingManager.eyeSprites[visual.faceID];
            // The base unlockable's eyes may then replace the thumbnail with the full-color goose.
            if (visualUnlockable != null)
                PlayerUI_CheckEyesSprite(visualUnlockable.eyeId);
        }
        else
        {
            Debug.LogError("PlayerUI_SetPlayer - ERROR: Customization index out of bounds: eyeSprites length is " + votingManager.eyeSprites.Length + " but faceID is " + visual.faceID);
            gooseThumbnail.sprite = votingManager.eyeSprites[0];
        }

        // Dummy data shows a fixed label; other classes show their name key upper-cased rather
        // than a localized string.
        roleNameText.text = info.playerClass is Objects.DummyData ? "Other" : info.playerClass.playerClassNameKey.ToUpper();
        Sprite classUIIconSprite = info.playerClass != null ? info.playerClass.uiIcon : null;
        // Falls back to the side's generic icon when the class has no UI icon.
        roleIcon.sprite = classUIIconSprite != null ? classUIIconSprite : votingManager.classIconSprites[(int)info.playerClass.side];

        roleFrame.color = votingManager.roleBackgroundColor[(int)info.playerClass.side];
    }

    private void PlayerUI_CheckHatSprite(string hatId)
    {
        // An empty id hides the hat. An id with no data logs and leaves the hat as it was.
        if (hatId == null || hatId == "")
        {
            hat.gameObject.SetActive(false);
            return;
        }

        Objects.PlayerCosmetics.Hat configuredEntry = GameData.Instance.GetHatById(hatId);
        if (configuredEntry == null)
        {
            Debug.LogError("PlayerUI_CheckHatSprite - WARNING - Unable to find hat sprite for " + hatId + ", will default to none");
            return;
        }

        hat.gameObject.SetActive(true);
        Sprite sprite = configuredEntry.sprite;
        // Each special hat type moves the image to its own height, for example Halo at y 25.
        // NormalHat does not reset the position, so it keeps whatever offset the image last had.
        switch (configuredEntry.hatType)
        {
            case Objects.PlayerCosmetics.Hat.HatType.NormalHat:
                hat.sprite = sprite;
                break;
            case Objects.PlayerCosmetics.Hat.HatType.Halo:
                hat.sprite = sprite;
                hat.rectTransform.localPosition = new Vector3(0, 25);
                break;
            case Objects.PlayerCosmetics.Hat.HatType.Antenna:
                hat.sprite = sprite;
                hat.rectTransform.localPosition = new Vector3(0, 15);
                break;
            case Objects.PlayerCosmetics.Hat.HatType.SantaHat:
                hat.sprite = sprite;
                hat.rectTransform.localPosition = new Vector3(0, 30);
                break;
            case Objects.PlayerCosmetics.Hat.HatType.ReindeerAntlers:
                hat.sprite = sprite;
                hat.rectTransform.localPosition = new Vector3(0, 34);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Follows the hat pattern. Shirts worn under the hat sit at y -24 and those over it at y 6,
    /// while other types keep the current position.
    /// </summary>
    public void PlayerUI_CheckClothesSprite(string clothesId)
    {
        if (clothesId == null || clothesId == "")
        {
            clothes.gameObject.SetActive(false);
            return;
        }

        Objects.PlayerCosmetics.Clothing configuredEntry = GameData.Instance.GetClothesById(clothesId);
        if (configuredEntry == null)
        {
            Debug.LogError("PlayerUI_CheckClothesSprite - WARNING - Unable to find clothes sprite for " + clothesId + ", will default to none");
            return;
        }

        clothes.gameObject.SetActive(true);
        Sprite sprite = configuredEntry.sprite;
        clothes.sprite = sprite;
        switch (configuredEntry.clothesType)
        {
            case Objects.PlayerCosmetics.Clothing.ClothesType.Shirt_UnderHat:
                clothes.rectTransform.localPosition = new Vector3(0, -24, 0);
                break;
            case Objects.PlayerCosmetics.Clothing.ClothesType.Shirt_OverHat:
                clothes.rectTransform.localPosition = new Vector3(0, 6, 0);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Unlike hats and clothes, an id with no data also hides the eyes.
    /// </summary>
    private void PlayerUI_CheckEyesSprite(string eyesId)
    {
        if (eyesId == null || eyesId == "")
        {
            eyes.gameObject.SetActive(false);
            return;
        }

        Objects.PlayerCosmetics.Eyes configuredEntry = GameData.Instance.GetEyesById(eyesId);
        if (configuredEntry == null)
        {
            eyes.gameObject.SetActive(false);
            if (!string.IsNullOrEmpty(eyesId))
                Debug.LogError("PlayerUI_CheckEyesSprite - WARNING - Unable to find eyes sprite for " + eyesId + ", will default to none");
            return;
        }

        Sprite sprite = configuredEntry.sprite;
        eyes.sprite = sprite;
        eyes.gameObject.SetActive(true);

        // The four listed face types switch the thumbnail to the full-color goose; any other type
        // leaves the thumbnail as set before.
        switch (configuredEntry.eyesType)
        {
            case Objects.PlayerCosmetics.Eyes.EyesType.RegularFace:
                gooseThumbnail.sprite = GameManager.Instance.GooseThumbnailFullColor;
                break;
            case Objects.PlayerCosmetics.Eyes.EyesType.Mask:
                gooseThumbnail.sprite = GameManager.Instance.GooseThumbnailFullColor;
                break;
            case Objects.PlayerCosmetics.Eyes.EyesType.SleepingBand:
                gooseThumbnail.sprite = GameManager.Instance.GooseThumbnailFullColor;
                break;
            case Objects.PlayerCosmetics.Eyes.EyesType.NoSillyContraptions:
                gooseThumbnail.sprite = GameManager.Instance.GooseThumbnailFullColor;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// An empty or unknown banner id logs and leaves the previous banner sprite in place; the
    /// banner is never hidden here.
    /// </summary>
    private void PlayerUI_CheckBannerSprite(string bannerId)
    {
        if (bannerId == null || bannerId == "")
        {
            Debug.LogError("Attempt to configure the banner, but ID is not valid");
            return;
        }

        Objects.PlayerCosmetics.Banner configuredEntry = GameData.Instance.GetBannerById(bannerId);
        if (configuredEntry == null)
        {
            Debug.LogError("PlayerUI_CheckBannerSprite - WARNING - Unable to find banner sprite for " + bannerId + ", will default to none");
            return;
        }

        Sprite sprite = configuredEntry.sprite;
        banner.sprite = sprite;
    }

    private void PlayerUI_SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType type, Objects.UnlockableInfo unlockable)
    {
        // A null unlockable changes nothing, so that piece keeps what the previously shown entity
        // set.
        if (unlockable == null)
            return;

        switch (type)
        {
            case BaseUnlockablePrefabHandler.UnlockableType.Goose:
                PlayerUI_CheckEyesSprite(unlockable.eyeId);
                gooseThumbnail.sprite = unlockable.gooseThumbnail;
                gooseThumbnail.enabled = true;
                break;
            case BaseUnlockablePrefabHandler.UnlockableType.Eyes:
                // A null eyeId is not equal to the empty string, so it takes the first branch,
                // where PlayerUI_CheckEyesSprite then hides the eyes.
                bool isEyes = unlockable.eyeId != "";
                if (isEyes)
                {
                    gooseThumbnail.sprite = unlockable.gooseEyesThumbnail;
                    gooseThumbnail.enabled = true;
                    PlayerUI_CheckEyesSprite(unlockable.eyeId);
                }
                else gooseThumbnail.enabled = false;
                break;
            case BaseUnlockablePrefabHandler.UnlockableType.Hats:
                PlayerUI_CheckHatSprite(unlockable.hatId);
                break;
            case BaseUnlockablePrefabHandler.UnlockableType.Clothes:
                PlayerUI_CheckClothesSprite(unlockable.clothesId);
                break;
            case BaseUnlockablePrefabHandler.UnlockableType.Banners:
                PlayerUI_CheckBannerSprite(unlockable.bannerId);
                break;
            default:
                break;
        }
    }

    // UI TOGGLES
    public void ToggleSandboxHUD(bool toggle) => CheckToEnableSandboxVotingElements();
    /// <summary>
    /// Without a GameManager or outside sandbox, the group is hidden. A missing game-mode handler
    /// leaves it as it is; otherwise the group follows AllowGooseSpawnBehavior.
    /// </summary>
    public void CheckToEnableSandboxVotingElements()
    {
        if (!GameManager.Instance || !PhotonRoom.IsSandbox())
        {
            if (sandboxComponentParent.activeSelf)
                sandboxComponentParent.SetActive(false);
            return;
        }

        GamemodeHandler gamemodeHandler = GameManager.Instance.GetGameModeHandler();
        if (gamemodeHandler == null)
            return;

        sandboxComponentParent.SetActive(gamemodeHandler.AllowGooseSpawnBehavior());
    }

    /// <summary>
    /// HUDDisabled true shows the skip-all and self-vote buttons outright. False shows them only
    /// while selecting and while skipMeetingPhase is interactable. Entity outlines are on only when
    /// both selecting and HUDDisabled hold.
    /// </summary>
    private void RefreshSandboxOutlines(bool HUDDisabled)
    {
        VotingManager votingManager = GameManager.Instance.GetVotingManager();

        bool selectingEntity = votingManager.SelectingEntity;

        int currentTab = votingManager.CurrentTabIndex;

        // Walks the player entries and then the extra vote entries. With 6 players and 2 extras,
        // indices 0 to 5 are players, 6 is skip-all and 7 is self-vote.
        for (int i = 0; i < votingManager.PlayerInfoLength() + votingManager.ExtraVoteInfoLength(); i++)
        {
            Objects.PlayableEntityInfo info = votingManager.GetPlayableEntityInfoByIndex(i);
            // A null entry is skipped entirely, including at the two button slots, which then keep
            // their current visibility.
            if (info == null)
                continue;

            int infoIndexSkipAll = votingManager.PlayerInfoLength() + 0;
            int infoIndexSelfVote = votingManager.PlayerInfoLength() + 1;
            if (i == infoIndexSkipAll)
            {
                if (!HUDDisabled)
                {
                    if (selectingEntity)
                        skipAllVoteButton.gameObject.SetActive(votingManager.skipMeetingPhase.interactable);
                    else
                        skipAllVoteButton.gameObject.SetActive(false);
                }
                else
                {
                    skipAllVoteButton.gameObject.SetActive(HUDDisabled);
                }
                continue;
            }
            if (i == infoIndexSelfVote)
            {
                if (!HUDDisabled)
                {
                    if (selectingEntity)
                        selfVoteButton.gameObject.SetActive(votingManager.skipMeetingPhase.interactable);
                    else
                        selfVoteButton.gameObject.SetActive(false);
                }
                else
                {
                    selfVoteButton.gameObject.SetActive(HUDDisabled);
                }
                continue;
            }

            votingManager.SetOutlinesActive(info, selectingEntity && HUDDisabled);
        }
    }

    public void SwapSandboxButtons(bool active)
    {
        // The skip-phase button and the timer button take turns being shown.
        skipMeetingPhase.gameObject.SetActive(!active);

        GamemodeHandler gamemodeHandler = GameManager.Instance.GetGameModeHandler();
        if (gamemodeHandler.MeetingTimerPausable())
        {
            toggleMeetingTimer.gameObject.SetActive(active);

            // The toggle fires when the pause state equals active: active with the timer paused,
            // or inactive with it running. Otherwise only the entity buttons follow active.
            if ((active && GameManager.Instance.GetVotingManager().IsTimerPaused()) ||
                (!active && !GameManager.Instance.GetVotingManager().IsTimerPaused()))
                ToggleMeetingTimer();
            else
                SetEntityButtonsInteractable(active);

            // Handle selection highlights
            RefreshSandboxOutlines(active);
        }
        else
        {
            // Without a pausable timer the same toggle rule applies, but the timer button stays
            // hidden.
            if ((active && GameManager.Instance.GetVotingManager().IsTimerPaused()) ||
                (!active && !GameManager.Instance.GetVotingManager().IsTimerPaused()))
                ToggleMeetingTimer();

            toggleMeetingTimer.gameObject.SetActive(false);
        }
    }
    public void SetVoteButtonsInteractable(bool interactable)
    {
        SetSelfVoteInteractable(interactable);
        SetSkipAllVoteInteractable(interactable);

        VotingManager votingManager = GameManager.Instance.GetVotingManager();
        // The local vote resets to the none entity when disabling, in sandbox, or with 5 or more
        // players. Enabling with 4 players outside sandbox keeps the current vote. All votes are
        // sent either way.
        if (!interactable || (GameManager.Instance.GetPlayers().Count >= 5 || PhotonRoom.IsSandbox()))
        {
            VotingManager.LocalVote = votingManager.noneEntityInfo;
            votingManager.RemoteEntityVoteRemote(votingManager.noneEntityInfo.voteWeight);
        }

        votingManager.SendAllVotes();
    }
    public void SetSkipAllVoteInteractable(bool interactable)
    {
        skipAllVoteButton.interactable = interactable;

        // Index 1 when interactable and 0 otherwise, so skipButtonColors needs at least two
        // entries.
        skipAllVoteButton.image.color = skipButtonColors[1 * (interactable ? 1 : 0)];
        skipAllVoteShadow.sprite = skipAllVoteButton.image.sprite;

        // Disabling hides the highlight, but enabling does not bring it back.
        if (!interactable)
            skipAllVoteHighlight.gameObject.SetActive(false);
    }
    public void SetSelfVoteInteractable(bool interactable)
    {
        selfVoteButton.interactable = interactable;

        selfVoteButton.image.color = skipButtonColors[1 * (interactable ? 1 : 0)];
        selfVoteShadow.sprite = selfVoteButton.image.sprite;

        if (!interactable)
            selfVoteHighlight.gameObject.SetActive(false);
    }

    // SANDBOX VOTING CONTROLS
    // SKIP MEETING
    public void SkipMeetingPhase()
    {
        if (GameManager.Instance == null)
            return;

        // The timer toggle and the vote-button reset follow the manager's skip.
        // SetVoteButtonsInteractable also sends all votes.
        GameManager.Instance.GetVotingManager().SkipMeetingPhaseSandbox();

        ToggleMeetingTimer();
        SetVoteButtonsInteractable(true);
    }

    // ALLOW ENTITY SELECTION (PAUSING)
    public void ToggleMeetingTimer()
    {
        if (GameManager.Instance == null)
            return;

        isTimerPaused = !isTimerPaused;

        GamemodeHandler gamemodeHandler = GameManager.Instance.GetGameModeHandler();
        if (!isTimerPaused)
        {

            // Resuming the timer enables voting only where the mode allows sandbox voting; pausing
            // starts entity selection instead.
            if (gamemodeHandler.AllowSandboxVoting())
                SetVoteButtonsInteractable(true); // Sandbox only
        }
        else
        {
            SetEntityButtonsInteractable(true); // Start entity selection process
        }

        // Handle texture change
        SetTimerButtonState(isTimerPaused);

        gamemodeHandler.OnMeetingTimerToggle(isTimerPaused);
        // SelectingEntity is written last, so the button methods above still see its old value.
        GameManager.Instance.GetVotingManager().SelectingEntity = isTimerPaused;
    }

    private void SetTimerButtonState(bool paused)
    {
        ColorBlock cb = toggleMeetingTimer.colors;
        // Paused shows the button at 200/255 alpha, about 0.78, and running at 100/255, about
        // 0.39. Sprite 0 is used when paused and 1 when running.
        cb.normalColor = new Color(1f, 1f, 1f, (paused ? 200 : 100) / 255f);
        toggleMeetingTimer.colors = cb;

        toggleMeetingTimer.image.sprite = toggleTimerSprites[paused ? 0 : 1];
    }

    // VOTING
    public void SendSkipAllVote()
    {
        bool sandboxMode = PhotonRoom.IsSandbox();
        // Skip-all voting acts only in sandbox, whereas SendSelfVote has no such guard and records
        // the none entity outside sandbox.
        if (!sandboxMode)
            return;
        VotingManager votingManager = GameManager.Instance.GetVotingManager();

        VotingManager.LocalVote = votingManager.skippingPhaseEntityInfo;
        votingManager.RemoteEntityVoteRemote(votingManager.skippingPhaseEntityInfo.voteWeight);
        votingManager.SendAllVotes();
    }

    public void SendSelfVote()
    {
        VotingManager votingManager = GameManager.Instance.GetVotingManager();

        bool sandboxMode = PhotonRoom.IsSandbox();
        
        // In sandbox the self vote records the skipping entity, and the remote weight comes from
        // the recorded vote.
        VotingManager.LocalVote = sandboxMode ? votingManager.skippingPhaseEntityInfo : votingManager.noneEntityInfo;
        votingManager.RemoteEntityVoteRemote(VotingManager.LocalVote.voteWeight);
        votingManager.SendAllVotes();
    }

    public void SwitchToNextEntity(bool next)
    {
        if (GameManager.Instance == null)
            return;

        VotingManager votingManager = GameManager.Instance.GetVotingManager();

        #region Get Next Entity Info
        // The sentinel is one past the last entry when moving forward and -1 when moving back.
        // With 4 entries, that is 4 or -1.
        int newStartOrEnd = next ? votingManager.PlayerInfoLength() + votingManager.ExtraVoteInfoLength() :
                                   0 - 1;
        nextEntityIndex += next ? 1 : -1;

        // Leaving the range parks the index on the sentinel. Repeated forward steps from 4 stay at
        // 4, while a backward step from 4 goes to 3.
        if (!next ? nextEntityIndex < 0 : nextEntityIndex >= votingManager.PlayerInfoLength() + votingManager.ExtraVoteInfoLength())
            nextEntityIndex = newStartOrEnd;

        // Eliminated entities are passed over until a live entity, a null lookup or the sentinel
        // ends the search.
        Objects.PlayableEntityInfo nextEntity = votingManager.GetPlayableEntityInfoByIndex(nextEntityIndex);

        // Check if the entity is active, if not repeat the process
        while (nextEntity != null && nextEntity.IsEliminated())
        {
            // At the sentinel the search stops. Otherwise it steps on in the same direction,
            // parking on the sentinel when it leaves the range.
            if (nextEntityIndex == newStartOrEnd)
            {
                nextEntityIndex = newStartOrEnd;
                break;
            }

            nextEntityIndex += next ? 1 : -1;

            if (!next ? nextEntityIndex < 0 : nextEntityIndex >= votingManager.PlayerInfoLength() + votingManager.ExtraVoteInfoLength())
                nextEntityIndex = newStartOrEnd;

            nextEntity = votingManager.GetPlayableEntityInfoByIndex(nextEntityIndex);
        }

        // Check to see if the current index is the start or the end, disable the entity buttons and enable vote buttons
        if (nextEntityIndex == newStartOrEnd)
        {
            // Reaching the sentinel ends stepping: entity buttons are disabled and voting is
            // enabled, which also sends all votes.
            SetEntityButtonsInteractable(false);

            SetVoteButtonsInteractable(true);
        }
        else if (nextEntityButton && prevEntityButton && !GameManager.Instance.GetGameModeHandler().AllowSandboxThumbnailPreview())
        {
            // Entity buttons are re-enabled only when both are assigned and the mode does not
            // allow thumbnail preview.
            SetEntityButtonsInteractable(true);
        }
        #endregion

        #region Switch Image, Name, and Role
        // If the lookup returned null, PlayerUI_SetPlayer ignores it and the previous entity stays
        // on screen.
        PlayerUI_SetPlayer(nextEntity, null);
        #endregion
    }

    public void SetEntityButtonsInteractable(bool interactable)
    {
        nextEntityButton.interactable = interactable;
        prevEntityButton.interactable = interactable;
    }

    public Button GetSelfVoteButton() => selfVoteButton;
    public Image GetSelfVoteHighlight() => selfVoteHighlight;

    public Button GetSkipAllVoteButton() => skipAllVoteButton;
    public Image GetSkipAllVoteHighlight() => skipAllVoteHighlight;

    /// <summary>
    /// Uses activeInHierarchy, so an inactive parent makes this false even when the group's own
    /// flag is set.
    /// </summary>
    public bool IsSandboxComponentActive() => sandboxComponentParent && sandboxComponentParent.activeInHierarchy;
}
