/*
 * Drives one quick-play mode tile in the menu. AttachQPGameModeIndex fills it from a QPGameMode,
 * shows its lock and difficulty, and leaves it unselected. A click, unless the tile is locked,
 * looks the mode up by index in the main manager's quick-play list and passes its name, parsed as
 * an EGameMode, to the menu scene handler. It then clears the highlight of every tile under the
 * same parent, itself included, and highlights itself.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;
using DG.Tweening;

public class QuickPlayGameModeObject : MonoBehaviour
{
    public Image SelectedImage;
    public int QPModeIndex;
    public Image GameModeImage;
    public TextMeshProUGUI GameModeNameText;
    public TextMeshProUGUI GameModeUnlockLevelText;
    public GameObject UnlockContainer;
    public Image[] DifficultyStarImages;
    public int LevelRequired;
    public Image Highlight;
    public GameObject ShortWait;
    public Button InfoPanelButton;
    public Button PanelEventTrigger;


    private void Awake()
    {
        // A click on the tile picks its mode.
        PanelEventTrigger.onClick.AddListener(SelectMode);
    }

    private void OnDestroy()
    {
        // Undoes the subscription made in Awake.
        PanelEventTrigger.onClick.RemoveListener(SelectMode);
    }

    public void AttachQPGameModeIndex(int _QPModeIndex, QPGameMode qpGameMode)
    {
        QPModeIndex = _QPModeIndex;
        LevelRequired = qpGameMode.LevelRequired;
        GameModeImage.sprite = qpGameMode.GameModeIcon;
        GameModeNameText.text = qpGameMode.Name;
        for (int i = 0; i < DifficultyStarImages.Length; i++)
            DifficultyStarImages[i].enabled = i < qpGameMode.Difficulty;
        GameModeUnlockLevelText.text = LevelRequired.ToString();
        // Reads LevelRequired, so it must come after the assignment above.
        UnlockContainer.SetActive(IsLocked);
        OnDeSelected();
    }

    public void ModeHasShortWait(bool shortWait)
    {
        ShortWait.SetActive(shortWait);
    }

    /// <summary>The player's level is under the one the mode needs.</summary>
    private bool IsLocked => Handlers.CommonHandlers.GameState.PlayerLevel < LevelRequired;

    #region Mode Selection

    /// <summary>The tile's mode (unless locked) becomes the one the menu keeps for quick play; the panel's other tiles are let go.</summary>
    private void SelectMode()
    {
        if (IsLocked)
            return;
        QPGameMode mode = Managers.MainManager.I.QuickPlayData.QuickPlayGameModeList[QPModeIndex];
        // Enum.Parse throws if the mode's Name is not the name of an EGameMode member.
        Handlers.MenuSceneHandlers.MenuSceneHandler.Instance.UpdateGamemode(System.Enum.Parse<EGameMode>(mode.Name));
        foreach (QuickPlayGameModeObject tile in transform.parent.GetComponentsInChildren<QuickPlayGameModeObject>())
            tile.OnDeSelected();
        OnSelected();
    }

    public void OnSelected()
    {
        SelectedImage.enabled = true;
        Highlight.enabled = true;
    }

    public void OnDeSelected()
    {
        SelectedImage.enabled = false;
        Highlight.enabled = false;
    }
    #endregion
}
