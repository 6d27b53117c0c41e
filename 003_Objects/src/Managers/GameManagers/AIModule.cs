/*
 * Base for manager modules, which hold the manager passed at construction.
 */
namespace Managers.GameManagers
{
    public abstract class AIModule<TManager> where TManager : AIEntityManager
    {
        protected TManager master;

        public AIModule(TManager _master) => master = _master;
    }
}
