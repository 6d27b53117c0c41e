/*
 * Play disables raycasts on the create-game canvas, greys the play button and starts the chosen
 * map through the parent MainMenuHandler; selecting a map re-enables raycasts and gives the play
 * button the CTA fill.
 */
using UnityEngine;

public class MapSelectPanelHandler : MonoBehaviour
{
    [SerializeField] private CanvasGroup createGameCanvas;
    [SerializeField] private MapSelectionGridHandler mapSelectionGridHandler;
    [SerializeField] private MainUIButtonHandler playButton;

    public void PlayClicked()
    {
        createGameCanvas.blocksRaycasts = false;
        playButton.SetInactive();

        GetComponentInParent<MainMenuHandler>().BeginPlayingMap();
    }

    public void MapSelected()
    {
        createGameCanvas.blocksRaycasts = true;
        playButton.SetCTA();
    }
}
