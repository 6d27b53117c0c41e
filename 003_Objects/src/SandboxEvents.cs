/*
 * Receives sandbox game-mode events; the handler acts on none of them.
 */
using Managers.GameManagers;

public partial class SandboxEvents : GameModeEvents<SandboxManager, ESandboxEvent>
{
    public override void OnGameModeEventReceive(ESandboxEvent _ev, object[] _eventData)
    {
    }
}
