/// <summary>
/// The states the tutorial puts a button in (the kill on a player, a critical sabotage, entering a
/// vent), and the scan's press.
/// </summary>
public partial class UICooldownButton
{
    public enum EState
    {
        NORMAL,
        KILLPLAYER,
        CRITICAL,
        ENTERVENT
    }

    public EState tutorialState;

    /// <summary>Whether the scan was pressed (the scan's use is held while it is).</summary>
    public bool isScanPressed;

    public void SetState(EState state) => tutorialState = state;

    /// <summary>Turns the button on or off: shown and usable, or not.</summary>
    public void SetOn(bool on) => isOn = on;
}
