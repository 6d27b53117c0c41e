using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The evidence sorting game: a piece of evidence is sorted as the right or the wrong picture; done is set once a
/// game is finished, and cancelling puts the piece back.
/// </summary>
public class SpriteGame : MonoBehaviour
{
    public Sprite rightSprite;
    public Sprite wrongSprite;
    /// <summary>The pictures the game sorts.</summary>
    public Sprite[] sprites = new Sprite[0];
    /// <summary>Set once the game in play finished.</summary>
    public bool done;

    private DraggableTaskPanel.DraggableItem item;
    private DraggableTaskPanel panel;
    private Image evidence;

    /// <summary>Starts a game for the piece of evidence of the panel.</summary>
    public void InitializeGame(DraggableTaskPanel.DraggableItem item, DraggableTaskPanel panel, Image evidence)
    {
        this.item = item;
        this.panel = panel;
        this.evidence = evidence;
        done = false;
    }

    /// <summary>Finishes the game: the piece is sorted as right or wrong, and the panel is told.</summary>
    public void FinishGame(bool right)
    {
        done = true;
        gameObject.SetActive(false);
        if (evidence != null)
        {
            evidence.sprite = right ? rightSprite : wrongSprite;
            evidence.gameObject.SetActive(true);
        }
        panel?.SendMessage("HandleTask", evidence, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>Stops the game: the piece goes back on the panel, unsorted.</summary>
    public void CancelGame()
    {
        done = false;
        gameObject.SetActive(false);
        if (evidence != null)
            evidence.gameObject.SetActive(true);
        item = null;
    }
}
