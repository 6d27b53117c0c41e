using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The door signifier a panel's gamepad highlight shows on a door that can be opened.</summary>
public partial class GamepadTaskHelper
{
    /// <summary>The helper in use, as the door panels name it.</summary>
    public static GamepadTaskHelper defaultInstance => Instance;

    /// <summary>The door signifier shown by the helper.</summary>
    public GameObject door;

    /// <summary>The highlight image of the door's button.</summary>
    public Image doorHighlightButtonImage;

    /// <summary>The glow material made for each highlight image.</summary>
    public readonly Dictionary<Image, Material> materialInstances = new Dictionary<Image, Material>();

    /// <summary>Time left before the door may open by the gamepad, and before it may close.</summary>
    public float delayTilDoorOpen;
    public float delayTilDoorClose;
}
