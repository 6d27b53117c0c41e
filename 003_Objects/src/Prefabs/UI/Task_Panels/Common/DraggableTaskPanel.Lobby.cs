using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>The lobby's panels: the commands they ask for the local player, and the tag and image of the item held.</summary>
public abstract partial class DraggableTaskPanel
{
    /// <summary>Asks the lobby to run the command for the local player.</summary>
    protected void RequestCommandLocalPlayer(object command) => LobbyPlayerBase.localPlayer.RequestCommandLocalPlayer(command);

    public partial class DraggableItem
    {
        /// <summary>The tag of the object held ("" when none).</summary>
        public string Tag => heldItem != null ? heldItem.gameObject.tag : string.Empty;

        /// <summary>The image of the object held, or null.</summary>
        public Image Image => heldItem != null ? heldItem.GetComponent<Image>() : null;
    }
}
