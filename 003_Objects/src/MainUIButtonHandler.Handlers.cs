using UnityEngine;
using UnityEngine.UI;

public partial class MainUIButtonHandler
{
    /// <summary>Whether the category this button opens has new items (shown with a marker).</summary>
    [SerializeField] private bool isNewCategory;

    public bool GetIsNewCategory() => isNewCategory;

    public Button Button => button;

    /// <summary>Whether the button can be pressed; a button that can't is drawn inactive.</summary>
    public bool interactable
    {
        get => !isInactive && (button == null || button.interactable);
        set
        {
            SetDisabled(!value);
            if (button != null) button.interactable = value;
        }
    }

    /// <summary>The slot this button stands for is taken: it can't be pressed until opened.</summary>
    public void PickSlot() => interactable = false;

    public void OpenSlot() => interactable = true;

    /// <summary>Shows the named content image (Resources/CMSAssets) on the button.</summary>
    public void LoadImage(string imageName)
    {
        var sprite = Resources.Load<Sprite>($"CMSAssets/{imageName}");
        if (sprite != null && fill != null)
            fill.sprite = sprite;
    }
}
