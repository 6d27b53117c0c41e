using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The draft panel's side of a player row: its slot, name, nameplate and highlight.
/// </summary>
public partial class DraftPlayerHandler
{
    /// <summary>The row's button, which the gamepad navigation stops on.</summary>
    public Button navButton;

    /// <summary>The slot of the player this row shows.</summary>
    public int Slot { get; private set; }

    /// <summary>The player's nickname, without any status tag.</summary>
    public string PlayerName { get; private set; }

    public TMP_Text playerNameText => playerName;

    /// <summary>
    /// Sets the row up for a slot: the object's name is the actor label, the shown name is the
    /// nickname in the given html colour.
    /// </summary>
    public void InitializePlayer(int slot, string actorName, string nickname, string colorHex, int localSlot)
    {
        Slot = slot;
        PlayerName = nickname;
        name = actorName;
        Init($"<color={colorHex}>{nickname}</color>", slot == localSlot);
        SetStatus(DraftStatus.Waiting);
    }

    /// <summary>Shows the role the slot took; picked marks the pick as made.</summary>
    public void SetNameplate(RoleType role, bool picked)
    {
        SetRole(role);
        if (picked)
            SetStatus(DraftStatus.Picked);
    }

    /// <summary>The player left the draft.</summary>
    public void Disable() => SetStatus(DraftStatus.Disconnected);

    /// <summary>Marks the row whose turn it is; a row that is no longer up goes back to waiting.</summary>
    public void UpdateHighlight(bool on)
    {
        if (on)
            SetStatus(DraftStatus.Picking, true);
        else if (currentStatus == DraftStatus.Picking)
            SetStatus(DraftStatus.Waiting);
    }
}
