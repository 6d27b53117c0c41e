using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;
using DG.Tweening;

/// <summary>
/// One selectable quick play tile, showing its mode name, art, difficulty stars and the level
/// needed to unlock it.
/// </summary>
public class QuickPlayGameModeObject : MonoBehaviour
{
    public Image SelectedImage;
    public int QPModeIndex;
    public Image GameModeImage;
    public TextMeshProUGUI GameModeNameText;
    public TextMeshProUGUI GameModeUnlockLevelText;
    public GameObject UnlockContainer;
    /// <summary>
    /// One image per difficulty star.
    /// </summary>
    public Image[] DifficultyStarImages;
    /// <summary>
    /// Player level at which this mode unlocks; the unlock container and text show the requirement.
    /// </summary>
    public int LevelRequired;
    public Image Highlight;
    public GameObject ShortWait;
    public Button InfoPanelButton;
    public Button PanelEventTrigger;


    private void Awake()
    {

    }

    private void OnDestroy()
    {

    }

    /// <summary>
    /// Binds this tile to a quick play mode by its index.
    /// </summary>
    public void AttachQPGameModeIndex(int _QPModeIndex, QPGameMode qpGameMode)
    {

    }

    /// <summary>
    /// Shows or hides the short wait marker for this mode.
    /// </summary>
    public void ModeHasShortWait(bool shortWait)
    {

    }

    #region Mode Selection

    private void SelectMode()
    {
        
    }

    public void OnSelected()
    {
        
    }

    public void OnDeSelected()
    {
        
    }
    #endregion
}
