using Managers;
using UnityEngine;

namespace Objects.PlayerRoles.Classic
{
    /// <summary>
    /// The classic role's links to the classic mode's shared objects: its state mediator, chat
    /// panel and options screen (found in the scene, else made there once).
    /// </summary>
    public abstract partial class ClassicRole
    {
        protected StateMediator stateMediator => Shared<StateMediator>();
        protected UIChat uichat => Shared<UIChat>();
        protected GameOptionManager gameOptionManager => Shared<GameOptionManager>();

        private static T Shared<T>() where T : Component
        {
            var found = FindObjectOfType<T>();
            return found != null ? found : new GameObject(typeof(T).Name).AddComponent<T>();
        }
    }
}
