using System.Linq;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>The entity's Spookle Town (Bloodhaven) state: whether it is a demon.</summary>
    public class SpookleTownState
    {
        public bool IsDemon;
    }

    /// <summary>The cosmetics assigned to the entity: its hat's id.</summary>
    public class AssignedCosmetics
    {
        private readonly PlayableEntity owner;

        public AssignedCosmetics(PlayableEntity owner) => this.owner = owner;

        public string HatAssigned => owner.Cosmetics != null ? owner.Cosmetics.hat ?? string.Empty : string.Empty;
    }

    /// <summary>The entity's idle state: since when it idles, and whether at night.</summary>
    public class EntityStateController
    {
        public float IdleSince { get; private set; } = -1f;

        public bool IdleAtNight { get; private set; }

        /// <summary>The entity starts idling now (by night or by day).</summary>
        public UniTask StartIdleTimer(bool night)
        {
            IdleSince = Time.time;
            IdleAtNight = night;
            return default;
        }
    }

    /// <summary>
    /// The entity in Bloodhaven: its number and slot among the players, its tag (player or demon
    /// player), its idle state, its cosmetics by night, whether it is a demon, and whether it is lost
    /// (expert mode).
    /// </summary>
    public abstract partial class PlayableEntity
    {
        private AssignedCosmetics assignedCosmetics;

        public readonly SpookleTownState SpookleTown = new SpookleTownState();

        public readonly EntityStateController StateController = new EntityStateController();

        /// <summary>Whether the entity is lost in the expert mode.</summary>
        public bool IsLost;

        /// <summary>The entity's number (its network owner's).</summary>
        public int GetIdNumber => GetActorNumber();

        /// <summary>The entity's slot among the match's players.</summary>
        public int GetIOIndex => PlayerController.PlayerControllers.Values.ToList().IndexOf(this as PlayerController);

        /// <summary>Whether the entity plays now (its object runs and it is alive).</summary>
        public bool IsActive => isActiveAndEnabled && IsAlive;

        public AssignedCosmetics GetAssignedCosmetics => assignedCosmetics ??= new AssignedCosmetics(this);

        public EPlayerType GetPlayerType => SpookleTown.IsDemon ? EPlayerType.Demon : EPlayerType.Player;

        public void ChangePlayerTag(string tag) => gameObject.tag = tag;

        /// <summary>The entity's night cosmetics go: its hat is the day's again.</summary>
        public void RevertNightCosmetics()
        {
            if (Cosmetics != null)
                Cosmetics.HatNightChoice = default;
        }

        public EPlayerLostState Expert_LostState() => IsLost ? EPlayerLostState.Lost : EPlayerLostState.NotLost;
    }
}
