using Handlers.Sandbox;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The building button's setup: its gamepad helper, its map's scroll, its picture and its building's state.</summary>
public partial class SandboxDestructionUIButton
{
    /// <summary>The gamepad helper the button navigates in.</summary>
    public GamepadNavHelper navHelper;

    /// <summary>How the building is shown (OutOfBounds while it stands).</summary>
    public GodzillaDestroyedBuildingType godzillaDestroyedBuildingType = GodzillaDestroyedBuildingType.OutOfBounds;

    private ScrollRect mapScroll;

    public void Initialize(GamepadNavHelper helper, ScrollRect mapScrollRect)
    {
        navHelper = helper;
        mapScroll = mapScrollRect;
    }

    /// <summary>Shows the picture on the button.</summary>
    public void SetSprite(Sprite sprite)
    {
        if (button != null && button.image != null)
            button.image.sprite = sprite;
    }

    /// <summary>Why the button's destruction is refused: the map is not approved.</summary>
    public SandboxResult GetMapNotApprovedMessage() => SandboxResult.MapNotApprovedCode;

    /// <summary>Shows the button as not selected (no destroyed marks on it).</summary>
    public void UnSetAllButtons()
    {
        for (int i = 0; i < destroyedUIs.Length; i++)
            destroyedUIs[i].enabled = false;
    }
}
