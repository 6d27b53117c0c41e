using System.Reflection;
using Managers.PlayerManagers;
using UnityEngine;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles
{
    /// <summary>
    /// Base of every player role: its texts, colour and abilities, the game's hooks (round, meeting,
    /// death, sabotage) that roles override, and its win rule.
    /// </summary>
    [Preserve]
    public abstract partial class GGDRole : MonoBehaviour
    {
        /// <summary>
        /// The role type named by the class's RegisterRole attribute; None for an unregistered class.
        /// </summary>
        public RoleType RoleType => GetType().GetCustomAttribute<RegisterRole>()?.Type ?? RoleType.None;

        public abstract string Name { get; }
        public abstract string SpotlightText { get; }
        public abstract Color Color { get; }
        protected abstract bool CanVent { get; }
        protected virtual bool CanUseSecretPassageways => false;
        public abstract bool CanSeeInDark { get; }
        public abstract bool TasksAreFake { get; }
        public abstract bool CanHaveSpecialTasks { get; }
        public abstract ESoundSFX IntroSound { get; }
        public abstract string TeamName { get; }
        public abstract string EjectionText { get; }
        public virtual int Difficulty => 0;

        public virtual string GameType => null;
        public virtual bool HasSpotlightOverride => false;
        public virtual bool TranslationNameRequiresTeam => false;
        public virtual string OverrideSpotlightText => SpotlightText;
        public virtual string OverrideNameText => Name;
        public virtual string WinTeamName => TeamName;
        public virtual Color WinColor => Color;
        public virtual bool CanVote => true;
        protected virtual int VentCooldown => 0;
        protected virtual Transform VentAnchor => transform;

        /// <summary>
        /// The role's name in its own colour, as rich text.
        /// </summary>
        public string RoleColoredName => $"<color=#{ColorUtility.ToHtmlStringRGB(Color)}>{Name}</color>";

        /// <summary>
        /// Whether other players see this role's name; only the holder does, unless a role says so.
        /// </summary>
        public virtual bool IsRoleNameShown() => false;

        public virtual bool ShouldShowFakeTaskText() => TasksAreFake;

        /// <summary>
        /// Whether the holder is among the winners when winnerRole wins: by default, when it is its own role type.
        /// </summary>
        public virtual bool DidWin(RoleType winnerRole) => winnerRole == RoleType;

        public virtual void Start() { }
        public virtual void Update() { }
        public virtual void FixedUpdate() { }
        public virtual void OnDestroy() { }

        public virtual void OnStartGame() { }
        public virtual void OnStartRound() { }
        public virtual void OnEndRound() { }
        public virtual void OnEndGame() { }
        public virtual void OnRespawn() { }
        public virtual void OnDeath(EDeathReason deathReason = EDeathReason.None) { }
        public virtual void OnKill(string victimId) { }
        public virtual void OnReplication(params string[] replicationData) { }
        public virtual void OnSabotage(string sabotageId, Vector3 sabotagePosition) { }
        public virtual void OnSabotageStop(string sabotageId) { }
        public virtual void OnVentClick() { }
        public virtual void OnMeetingStart(string reporter = null) { }
        public virtual void OnMeetingVotingState() { }
        public virtual void OnReceiveVotes(int voteCount) { }
        public virtual void OnPelicanRelease() { }
    }
}
