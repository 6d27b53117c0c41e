/*
 * Two UI helpers: one fills a gift tile's image, cost and toggle group, and the other starts
 * hosting a game from the choices in the mode and map selectors.
 */
using Photon.Chat;
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;

public class GiftableUIHandler : MonoBehaviour
{
    [SerializeField] Image giftImage;
    [SerializeField] GameObject giftHighlight;
    [SerializeField] TMPro.TMP_Text costText;

    public void InitializeGiftableUI(Sprite giftSprite, int giftCost, ToggleGroup group)
    {
        giftImage.sprite = giftSprite;
        costText.text = giftCost.ToString();
        // Joining the shared ToggleGroup makes this tile's Toggle mutually exclusive with the
        // others in the group.
        GetComponent<Toggle>().group = group;
        ToggleHighlight(false);
    }

    public void ToggleHighlight(bool active)
    {
        giftHighlight.SetActive(active);
    }
}

public partial class HostButtonHandler : MonoBehaviour
{
    public ModeSelectHandler modeSelectHandler;

    public MapSelectionHandler mapHandler;

    public void HostGameFromModeSelectHandler()
    {
        // Reads privacy, mode, map and hanging-out info from the selectors, and passes no sandbox
        // info. The mode selector's integer state is cast to EGameMode, so its value order must
        // follow the enum's numbering.
        this.HostGame(
            this.modeSelectHandler.IsPrivate(),
            (EGameMode)this.modeSelectHandler.GetInternalState(),
            this.mapHandler.CurrentMap(),
            this.modeSelectHandler.GetPersistantHangingOutInfo(),
            null
        );
    }

    private void HostGame(bool isPrivate, EGameMode gameMode, EMap map, Objects.HangingOutInfo hangingOutInfo, Objects.SandboxInfo sandboxInfo)
    {
        base.StartCoroutine(this.Orchestration(isPrivate, gameMode, map, hangingOutInfo, sandboxInfo));
    }
}
