/*
 * Base for event modules: stores the manager as master and declares the handler that takes an
 * event type and its positional data.
 */
using GooseGoosePlugin.Engine.AI;

namespace Managers.GameManagers
{
    public abstract class AIEvents<TManager, TType> where TManager : AIEntityManager where TType : struct
    {
        protected TManager master;

        public AIEvents(TManager _master) => master = _master;
        public abstract void OnAIEventReceive(TType _event, object[] _eventData);
    }
}
