using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;

namespace Objects.PlayerRoles.Classic
{
    /// <summary>
    /// What the networked roles read of a classic role: whether this client commands it, its
    /// player's controller, the procedure its ability logs under, and its UI actions.
    /// </summary>
    public abstract partial class ClassicRole
    {
        private Procedure abilityProcedure;
        private readonly Dictionary<string, object> actions = new Dictionary<string, object>();

        /// <summary>Whether this client commands the role (it owns the holder's network view).</summary>
        protected bool hasAuthority => photonView != null ? photonView.IsMine : IsLocalPlayer;

        /// <summary>The holder's player controller; null when a bot or dummy holds the role.</summary>
        protected PlayerController playerController => Owner as PlayerController;

        /// <summary>The procedure the role's ability is logged under.</summary>
        protected Procedure procedure => abilityProcedure ??= new Procedure(GetType().Name + "_" + GetOwnerID());

        /// <summary>How the role's buttons are named.</summary>
        protected RoleNameType RoleNameType => TranslationNameRequiresTeam ? RoleNameType.Team : RoleNameType.Name;

        protected string GetOwnerID() => PlayerId;

        /// <summary>Whether the role has UI actions overriding the trigger of that name.</summary>
        protected bool HasOverrideTriggers(string trigger) => actions.ContainsKey(trigger);

        /// <summary>The role's UI action of that name (made the first time it is asked for).</summary>
        protected T getAction<T>(string name) where T : class, new()
        {
            if (!actions.TryGetValue(name, out object action) || action is not T)
                actions[name] = action = new T();
            return (T)action;
        }
    }
}
