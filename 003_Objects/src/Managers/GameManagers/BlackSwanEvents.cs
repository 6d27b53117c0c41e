/*
 * Event module for the Black Swan map; its handler ignores every received event.
 */
namespace Managers.GameManagers
{
    public class BlackSwanEvents : MapEvents<BlackSwanManager, EBlackSwanEvent>
    {
        protected override void OnMapEventReceive(EBlackSwanEvent _event, object[] _eventData)
        {
        }
    }
}
