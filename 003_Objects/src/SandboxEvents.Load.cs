public partial class SandboxEvents
{
    /// <summary>The mode loaded: the module starts taking the room's sandbox events.</summary>
    public void OnLoad() => Listen();

    /// <summary>An event the mode received goes to the module.</summary>
    public void OnEventReceive(ESandboxEvent _ev, object[] _eventData) => OnGameModeEventReceive(_ev, _eventData);
}
