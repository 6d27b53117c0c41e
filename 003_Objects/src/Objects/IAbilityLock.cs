using System;

namespace Objects
{
    /// <summary>Something whose ability can be locked for a while; it tells when it is ready again.</summary>
    public interface IAbilityLock
    {
        /// <summary>Raised once when the lock ends.</summary>
        event Action ReadyAbility;

        void LockAbility();
    }
}
