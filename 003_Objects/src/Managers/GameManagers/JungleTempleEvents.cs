/*
 * Receives Jungle Temple map events, but its override handles none of them.
 */
using Managers.GameManagers;

namespace Managers.GameManagers
{
	public class JungleTempleEvents : MapEvents<JungleTempleManager, EJungleTempleEvent>
	{
		protected override void OnMapEventReceive(EJungleTempleEvent _event, object[] _eventData)
		{
		}
	}
}
