using System.Collections.Generic;

/// <summary>The item's place in other gamepad helpers, and whether the gamepad may move to or from it.</summary>
public partial class GamepadNavigationHelper
{
    /// <summary>The helper the item navigates in.</summary>
    public GamepadNavHelper navHelper;

    public bool navigateToEnabled = true;

    public bool navigateFromEnabled = true;

    /// <summary>The helpers the item is attached to, with its index in each.</summary>
    public readonly Dictionary<GamepadNavHelper, int> attachments = new Dictionary<GamepadNavHelper, int>();

    /// <summary>Attaches the item to the helper at the index (a helper it is attached to again takes the new index).</summary>
    public void Attach(GamepadNavHelper helper, int index)
    {
        if (helper == null)
            return;
        attachments[helper] = index;
    }
}
