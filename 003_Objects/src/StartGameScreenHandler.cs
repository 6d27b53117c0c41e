/*
 * Holds the inspector-assigned references for the start-game screen: a banner carousel, one named
 * banner slot plus default banners, the mode buttons, the player name field with cosmetic
 * previews, the room-ID field with its hide toggle and join button, the mode-select and find-game
 * canvas groups, and the join-room popup objects.
 */
using Handlers.CommonHandlers.UIHandlers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StartGamePanelHandler : MonoBehaviour
{
    [SeparatorAttribute("Components", true)]
    [UnityEngine.SerializeField]
    private BannerCarousel bannerCarousel;

    [SeparatorAttribute("Banner UI", true)]
    [UnityEngine.SerializeField]
    private SmallBannerHandler discordBanner;

    [UnityEngine.SerializeField]
    private SmallBannerHandler[] defaultBanners;

    /// <summary>
    /// Public fields like these are serialized by Unity without SerializeField, and other scripts
    /// can also read or set them.
    /// </summary>
    [SeparatorAttribute("UI", true)]
    [UnityEngine.HeaderAttribute("Buttons")]
    public ModularUIButtonHandler quickPlayButton;

    public ModularUIButtonHandler hostGameButton;

    public ModularUIButtonHandler joinGameButton;

    public ModularUIButtonHandler findGameButton;

    public Button customizeButton;

    public Button backButton;

    [UnityEngine.HeaderAttribute("Goose")]
    [UnityEngine.SerializeField]
    private TMP_InputField playerNameIF;

    [UnityEngine.SerializeField]
    private GooseCosmeticUIHandler[] gooseUIs;

    [UnityEngine.HeaderAttribute("Join Room")]
    public TMP_InputField roomIdIF;

    public ModularUIButtonHandler joinRoomGameButton;

    public Toggle isRoomIdHidden;

    [SeparatorAttribute("Canvas Groups", true)]
    public CanvasGroup modeSelectPanel;

    public CanvasGroup findGamePanel;

    [UnityEngine.HeaderAttribute("Popups")]
    [UnityEngine.SerializeField]
    private GameObject joinRoomPopup;

    [UnityEngine.SerializeField]
    private GameObject joinRoomPanel;

    /// <summary>
    /// These are plain private fields, not serialized, so both start false on each new instance.
    /// </summary>
    private bool initialized;

    private bool hideRoomCode;
}

public partial class ThemeCycleHandler : CycleSettingHandler
{
}
