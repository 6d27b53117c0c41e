/*
 * Fills a pool of game-mode bubbles from the game kernel's mode library. The bubbles show a
 * localized title and description on hover, lock modes that are not playable, and report the
 * clicked mode through a static event. Pool slot i is always paired with the i-th key of the
 * library's enumeration order, so the library needs at least as many entries as the pool has
 * slots. Awake orders the slots, initializes each slot's ModeSelectButton and caches its images in
 * bubbleObjects. UpdateBubbles and SelectMode then reset the cached images to their active style.
 * Hover, unhover and click come back in through ModeSelectButton.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Coffee.UIEffects;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;
using Managers;
using UI.GUI;
using Handlers.GameHandlers;

[Serializable]
public partial class ModeSelectHandler : MonoBehaviour
{
    public static readonly string LANGUAGE_KEY = "languageKey";

    /// <summary>
    /// Raised by ClickBubble with the clicked mode's bubble data. It is static, so it is shared by
    /// every instance, and OnDestroy drops all of its subscribers.
    /// </summary>
    public static event EventHandler<GameModesData.ModeBubble> OnModeSelected;
    
    [Header("GameModes")]
    public TextMeshProUGUI title;
    public TextMeshProUGUI description;

    #region Private / Protected fields
    
    public Color selectedColor;
    
    [SerializeField] private ESoundUI buttonSound;
    [SerializeField] private GameObject[] bubblesPool;
    [SerializeField] private Handlers.MenuSceneHandlers.MainMenuScreenHandler menuScreenHandler;
    [SerializeField] private GameModesData modesData;

    [SerializeField] private MainUIButtonHandler playButton;

    [Header("Gamepad")] [SerializeField] private GamepadNavHelper gamepadNavHelper;

    [Header("GameMode Tutorial")] public Button LearnMoreGameModeButton;
    public MainUIButtonHandler LearnMoreGameModeUIButton;
    public MapModeTutorialPanelHandler MapModeTutPanel;
    

    #endregion

    /// <summary>
    /// The last clicked mode; until a click it holds the enum's default value. UnHoverBubble skips
    /// recoloring this bubble's image, and SetGamepadNavigationActive uses it as a pool index.
    /// </summary>
    private EGameMode _selectedBubble;

    /// <summary>
    /// Cached scene references for one mode: the slot root, the icon image, the background image
    /// and the mode's data asset.
    /// </summary>
    private struct BubbleData
    {
        public GameObject bubble;
        public Image bubbleImg;
        public Image bubbleBack;
        public GameModeData data;

        public BubbleData(GameObject _bubble, Image _bubbleImg, Image _bubbleBack, GameModeData _data)
        {
            bubble = _bubble;
            bubbleImg = _bubbleImg;
            bubbleBack = _bubbleBack;
            data = _data;
        }
    }

    /// <summary>
    /// Filled once in Awake. Every later lookup by a mode that has no slot in the pool throws
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<EGameMode, BubbleData> bubbleObjects;

    private void Awake()
    {
        bubbleObjects = new Dictionary<EGameMode, BubbleData>();

        // Load game mode product
        Dictionary<EGameMode, GameModeData> gameModeLibrary = GameKernel.CurrentHandlerMono.gameModeData;
        // Pairs each mode with its library data so it can be sorted by playability without
        // reordering the pool array.
        var order = new List<(EGameMode mode, GameModeData)>();

        for (int i = 0; i < this.bubblesPool.Length; i++)
        {
            // ElementAt throws ArgumentOutOfRangeException if the pool has more slots than the
            // library has modes.
            EGameMode gameMode = gameModeLibrary.Keys.ElementAt(i);
            GameModesData.ModeBubble bubble = this.modesData.GetBubbleData(gameMode);
            bubble.Image.sprite = bubble.BubbleSprite;

            // Sorting
            order.Add((gameMode, gameModeLibrary[gameMode]));
        }

        // OrderBy is stable, so playable modes move to the front and keep their relative order.
        // For example, A (locked), B (playable), C (playable) becomes B, C, A.
        order = order.OrderBy(x => x.Item2.Playable ? (byte) 0 : (byte) 1).ToList();
        // Lowest sibling index among the slots, so the reordered block starts where the pool
        // already begins in its parent. For example, slots at indexes 4, 5 and 6 give 4, and the
        // sorted modes land at 4, 5 and 6.
        int firstSib = this.bubblesPool.Min(b => b.transform.GetSiblingIndex());
        for (int i = 0; i < this.bubblesPool.Length; i++)
        {
            // The i-th sorted mode's slot is moved to the i-th position of the block; the
            // cast to int assumes each mode's enum value equals its pool index.
            // Sibling order drives the on-screen layout, so the pool itself keeps its mode order.
            this.bubblesPool[(int) order[i].mode].transform.SetSiblingIndex(firstSib + i);
        }

        // A second pass, because the sibling moves above must all be done before the slots are
        // wired and activated.
        for (int i = 0; i < this.bubblesPool.Length; i++)
        {
            GameObject modeObj = this.bubblesPool[i];
            ModeSelectButton handler = modeObj.GetComponent<ModeSelectButton>();

            EGameMode gameMode = gameModeLibrary.Keys.ElementAt(i);
            // Passes this handler into the button, so its hover, unhover and click listeners call
            // back into this class.
            handler.Init(menuScreenHandler, this, gameMode,buttonSound);
            GameModesData.ModeBubble bubble = this.modesData.GetBubbleData(gameMode);
            bubble.Image.sprite = bubble.BubbleSprite;

            modeObj.SetActive(true);
            // Reassign for sorting
            this.bubbleObjects[gameMode] = new BubbleData(modeObj, bubble.Image, bubble.Bubble, bubble.GameMode);
        }

        // Must run after bubbleObjects is filled, because UpdateBubbles indexes it for every slot.
        this.UpdateBubbles();
    }

    private void OnDestroy()
    {
        OnModeSelected = null;
    }

    /// <summary>
    /// Unity calls Awake before the first OnEnable, so the dictionary already exists here. Each
    /// time the screen is re-enabled, colors and locks are re-applied.
    /// </summary>
    private void OnEnable()
    {
        UpdateBubbles();
    }

    /// <summary>
    /// Shows the mode's text through LocalizationManager, with the data's plain title and
    /// description as fallbacks when no entry is found.
    /// </summary>
    public void HoverBubble(EGameMode _gm)
    {
        SoundManager.Ins.PlayOneShot(ESoundUI.Hover, true);

        this.bubbleObjects[_gm].bubbleBack.color = GameSetting.COLOR_CTA;

        //-- Update Title text
        GameModeData gmd = GameKernel.CurrentHandlerMono.gameModeData[_gm];
        this.title.SetText(LocalizationManager.Ins.GetEntry(gmd.TitleKey, gmd.Title));
        this.description.SetText(LocalizationManager.Ins.GetEntry(gmd.DescriptionKey, gmd.Description));
        this.title.color = GameSetting.COLOR_UI_WHITE;
        this.description.color = GameSetting.COLOR_UI_WHITE;
    }

    /// <summary>
    /// Clears both text fields, so only one hovered bubble's text is ever shown.
    /// </summary>
    public void UnHoverBubble(EGameMode _gm)
    {
        if (_selectedBubble != _gm)
            this.bubbleObjects[_gm].bubbleImg.color = GameSetting.COLOR_HOVER_BUBBLE;
        this.bubbleObjects[_gm].bubbleBack.color = GameSetting.COLOR_CTA;
        this.title.SetText(string.Empty);
        this.description.SetText(string.Empty);
    }

    public void ClickBubble(EGameMode _gm)
    {
        // Stored before the event fires, so subscribers that call GetSelectedGamemode already see
        // the new mode.
        _selectedBubble = _gm;
        OnModeSelected?.Invoke(this, this.modesData.GetBubbleData(_gm));
    }

    /// <summary>
    /// Resets every slot to its active style. The UIShadow is enabled only when the slot uses the
    /// bubble's shadow material. The lock overlay is then set from the library's Playable flag.
    /// </summary>
    private void UpdateBubbles()
    {
        var gameModeLibrary = GameKernel.CurrentHandlerMono.gameModeData;

        for (int i = 0; i < bubblesPool.Length; i++)
        {
            var modeObj = bubblesPool[i];
            ModeSelectButton handler = modeObj.GetComponent<ModeSelectButton>();
            EGameMode gameMode = gameModeLibrary.Keys.ElementAt(i);
            GameModesData.ModeBubble bubble = this.modesData.GetBubbleData(gameMode);
            GameModeData data = gameModeLibrary[gameMode];

            bubble.Image.sprite = bubble.BubbleSprite;

            this.bubbleObjects[gameMode].bubbleImg.color = bubble.ActiveColor;
            this.bubbleObjects[gameMode].bubbleBack.color = bubble.ActiveBubbleColor;
            ((RectTransform) this.bubbleObjects[gameMode].bubbleImg.transform).localPosition = bubble.ImageOffset;
            ((RectTransform) this.bubbleObjects[gameMode].bubbleImg.transform).localScale = bubble.ImageScale;
            this.bubbleObjects[gameMode].bubbleImg.material = bubble.Material;
            this.bubbleObjects[gameMode].bubbleImg.GetComponent<UIShadow>().enabled =
                bubble.Material == bubble.ShadowMaterial;

            modeObj.SetActive(true);

            //add mode select unusable lock
            Transform unusableTransform = modeObj.transform.GetChild(2);

            if (data.Playable)
            {
                unusableTransform.GetChild(0).gameObject.SetActive(false);
                unusableTransform.GetChild(1).gameObject.SetActive(false);
                unusableTransform.gameObject.SetActive(false);
                handler.gameObject.GetComponent<Button>().interactable = true;
            }
            else
            {
                // An unplayable mode shows only the lock icon, and its Button stops taking clicks.
                unusableTransform.GetChild(0).gameObject.SetActive(true);
                unusableTransform.GetChild(1).gameObject.SetActive(false);
                unusableTransform.gameObject.SetActive(true);
                handler.gameObject.GetComponent<Button>().interactable = false;
            }
        }
    }

    /// <summary>
    /// Does the same style reset as UpdateBubbles but leaves slot activation, lock overlays and
    /// interactability untouched.
    /// </summary>
    public void SelectMode(MapSelectionHandler mapSelect)
    {
        var gameModeLibrary = GameKernel.CurrentHandlerMono.gameModeData;

        for (int i = 0; i < this.bubblesPool.Length; i++)
        {
            EGameMode gameMode = gameModeLibrary.Keys.ElementAt(i);
            GameModesData.ModeBubble bubble = this.modesData.GetBubbleData(gameMode);

            bubble.Image.sprite = bubble.BubbleSprite;
            this.bubbleObjects[gameMode].bubbleImg.color = bubble.ActiveColor;
            this.bubbleObjects[gameMode].bubbleBack.color = bubble.ActiveBubbleColor;
            ((RectTransform) this.bubbleObjects[gameMode].bubbleImg.transform).localPosition = bubble.ImageOffset;
            ((RectTransform) this.bubbleObjects[gameMode].bubbleImg.transform).localScale = bubble.ImageScale;
            this.bubbleObjects[gameMode].bubbleImg.material = bubble.Material;
            this.bubbleObjects[gameMode].bubbleImg.GetComponent<UIShadow>().enabled =
                bubble.Material == bubble.ShadowMaterial;
        }
    }

    public EGameMode GetSelectedGamemode() => _selectedBubble;

    /// <summary>
    /// When the map switcher holds map indexes, the mode comes from the first map's asset. Its
    /// Gamemode value is used as a position in the library's keys; for example, a value of 2 picks
    /// the third key. With no map indexes, controller.gameModeIdx is used instead.
    /// </summary>
    public GameModesData.ModeBubble GetSelectedGamemodeData()
    {
        var controller = GameKernel.CurrentHandlerMono;

        if (!controller.mapSwitcher.MapIndexes.Count.Equals(0))
        {
            return modesData.GetBubbleData(controller.gameModeData.Keys.ElementAt(
                controller.mapDatabase.GetAssetData(controller.mapSwitcher.MapIndexes[0]).Gamemode));
        }
        else
            return modesData.GetBubbleData(controller.gameModeIdx);
    }

    public void SetGamepadNavigationActive(bool active)
    {
        // Indexes the pool by the selected mode's enum value and expects a MainUIButtonHandler on
        // that slot.
        MainUIButtonHandler button = bubblesPool[(int) _selectedBubble].GetComponent<ModeSelectButton>()
            .GetComponent<MainUIButtonHandler>();

        if (active)
            button.GetButton().Select();
        else
            button.GetButton().OnDeselect(new BaseEventData(EventSystem.current));
    }

    /// <summary>
    /// Colors the back lines of every navigable bubble, using the selected or unselected color by
    /// each entry's isSelected flag. Knockout is always colored clear. In a Ranked lobby,
    /// Disruption and Shutdown are locked: input is disabled, the locked sprite is shown, and the
    /// overlay swaps its images. In any other lobby, every bubble is re-enabled and its overlay
    /// hidden.
    /// </summary>
    private void SetGamepadNavigation(Color selectedColor, Color unSelectedColor)
    {
        // Iterates over a copy, so the helper's own dictionary is only read.
        Dictionary<EGameMode, SelectableData> bubbleSelectable =
            new Dictionary<EGameMode, SelectableData>(gamepadNavHelper.selectableDatas);

        foreach (KeyValuePair<EGameMode, SelectableData> VARIABLE in bubbleSelectable)
        {
            Color _color;
            if (VARIABLE.Value.isSelected)
                _color = selectedColor;
            else
                _color = unSelectedColor;

            Color color = VARIABLE.Key.Equals(EGameMode.Knockout) ? Color.clear : _color;
            // Expects the back at child 0 of child 0, with the images to tint at its child 1 and
            // at children 0 and 2 of children 3 to 6.
            Transform backTransform = VARIABLE.Value.selfObject.transform.GetChild(0).GetChild(0);
            backTransform.GetChild(1).GetComponent<Image>().color = color;

            Transform line1 = backTransform.GetChild(3);
            line1.GetChild(0).GetComponent<Image>().color = color;
            line1.GetChild(2).GetComponent<Image>().color = color;

            Transform line2 = backTransform.GetChild(4);
            line2.GetChild(0).GetComponent<Image>().color = color;
            line2.GetChild(2).GetComponent<Image>().color = color;

            Transform line3 = backTransform.GetChild(5);
            line3.GetChild(0).GetComponent<Image>().color = color;
            line3.GetChild(2).GetComponent<Image>().color = color;

            Transform line4 = backTransform.GetChild(6);
            line4.GetChild(0).GetComponent<Image>().color = color;
            line4.GetChild(2).GetComponent<Image>().color = color;

            if (NetworkHandler.Instance.Type is ELobbyType.Ranked)
            {
                if (VARIABLE.Key.Equals(EGameMode.Disruption) || VARIABLE.Key.Equals(EGameMode.Shutdown))
                {
                    SelectAndInputHelper button = VARIABLE.Value.selfObject.GetComponent<SelectAndInputHelper>();
                    button.enabled = false;

                    MainUIButtonHandler uiButton = VARIABLE.Value.selfObject.GetComponent<ModeSelectButton>()
                        .GetComponent<MainUIButtonHandler>();
                    uiButton.GetButton().enabled = false;

                    GameModesData.ModeBubble bubble = modesData.GetBubbleData(VARIABLE.Key);
                    bubble.Image.sprite = bubble.LockedSprite;

                    // The overlay is child 2 of the slot, as in UpdateBubbles. The locked state
                    // enables its second image instead of the first.
                    Transform _transform = button.transform.GetChild(2);
                    _transform.GetChild(0).GetComponent<Image>().enabled = false;
                    _transform.GetChild(1).GetComponent<Image>().enabled = true;
                    _transform.gameObject.SetActive(true);
                }
            }
            else
            {
                SelectAndInputHelper button = VARIABLE.Value.selfObject.GetComponent<SelectAndInputHelper>();
                button.enabled = true;

                MainUIButtonHandler uiButton = VARIABLE.Value.selfObject.GetComponent<ModeSelectButton>()
                    .GetComponent<MainUIButtonHandler>();
                uiButton.GetButton().enabled = true;

                GameModesData.ModeBubble bubble = modesData.GetBubbleData(VARIABLE.Key);
                bubble.Image.sprite = bubble.BubbleSprite;

                Transform _transform = button.transform.GetChild(2);
                _transform.GetChild(0).GetComponent<Image>().enabled = true;
                _transform.GetChild(1).GetComponent<Image>().enabled = false;
                _transform.gameObject.SetActive(false);
            }
        }
    }
}
