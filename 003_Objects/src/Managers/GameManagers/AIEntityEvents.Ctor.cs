/*
 * Passes the entity manager straight to the base class constructor.
 */
namespace Managers.GameManagers
{
    public partial class AIEntityEvents
    {
        public AIEntityEvents(AIEntityManager _master) : base(_master) { }
    }
}
