/*
 * Connects one building's button to the sandbox destruction UI. A click passes this button's
 * buildingIndex to the UI. SetUI shows the building's destroyed or intact state and sets the UI's
 * shared building sprite.
 */
using Handlers.Sandbox;
using UnityEngine;
using UnityEngine.UI;

public partial class SandboxDestructionUIButton : MonoBehaviour
{
    [SerializeField] private SandboxDestructionUI destructionUI;
    [SerializeField] public int buildingIndex;
    [SerializeField] private Button button;
    [SerializeField] private Image[] destroyedUIs;

    public void OnButtonClicked()
    {
        destructionUI.OnDestructionButtonClicked(buildingIndex);
    }

    public void SetUI(bool destroyed, Sprite buildingSprite)
    {
        // Writes to the destruction UI's single sprite, so the last button updated decides what it
        // shows.
        destructionUI.buildingSprite.sprite = buildingSprite;
        if (destroyed)
        {
            button.image.color = Color.white;
            for (int i = 0; i < destroyedUIs.Length; i++)
            {
                destroyedUIs[i].enabled = true;
            }
        }
        else
        {
            // Intact buildings get a half-transparent white button, since white times (1, 1, 1,
            // 0.5) keeps only the alpha change, and their overlays are hidden.
            button.image.color = Color.white * new Color(1f, 1f, 1f, 0.5f);
            for (int i = 0; i < destroyedUIs.Length; i++)
            {
                destroyedUIs[i].enabled = false;
            }
        }
    }
}
