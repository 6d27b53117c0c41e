using TMPro;
using UnityEngine;

/// <summary>The panel's teams: the mode they play, their chat channel and the text that tells the mode; a change of controller drops the player dragged.</summary>
public partial class TLCTeamsPanelHandler
{
    /// <summary>The chat channel of the panel's teams.</summary>
    public string chatChannelId = "tlcChannel";

    /// <summary>The text that tells which mode the teams play.</summary>
    public TextMeshProUGUI pokeText;

    /// <summary>The mode the teams play (2: Squad Versus, 3: Escape TLC, else Hunt The Squad).</summary>
    public int teamNumber;

    /// <summary>The controller changed: a player being dragged is dropped where it came from.</summary>
    private void CheckForClear() => OnGamepadDrop();
}
