/*
 * Receives Goose Chapel map events but acts on none, since the override is empty.
 */
using Managers.GameManagers;

namespace Managers.GameManagers
{
	public class GooseChapelEvents : MapEvents<GooseChapelManager, EGooseChapelEvent>
	{
		protected override void OnMapEventReceive(EGooseChapelEvent _event, object[] _eventData)
		{
		}
	}
}
