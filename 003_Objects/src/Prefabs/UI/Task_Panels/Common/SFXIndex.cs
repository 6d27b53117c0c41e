namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// The effects task panels play by name from the audio manager's clips (TaskPanel.PlaySFXFromAudioManager).
/// </summary>
public enum SFXIndex
{
    PickupClick,
    PoofAppear,
    GodzillaClicker_LeverDown,
    GrabManga_StampSuccess,
    GrabManga_StampFail
}
