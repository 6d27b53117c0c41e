using Utilities;

namespace Objects.PlayerRoles.Classic
{
    public partial class Survivalist
    {
        public const string ButtonSurvivalistHideLabel = "BUTTON_SURVIVALIST_HIDE";
        public const string ButtonSurvivalistHideLocaleLabel = "BUTTON_SURVIVALIST_HIDE_NOT_HERE";
        public const string RoleSurvivalistSkillName = "ROLE_SURVIVALIST_SKILL";

        static Survivalist()
        {
            Locale.SetDefault(ButtonSurvivalistHideLabel, "Hide");
            Locale.SetDefault(ButtonSurvivalistHideLocaleLabel, "You can only hide in a flower bed, a trellis or on a bench.");
            Locale.SetDefault(RoleSurvivalistSkillName, "Hiding");
        }

        /// <summary>Whether the survivalist is hidden (on every client).</summary>
        public bool IsHidden { get; private set; }

        /// <summary>Hides (or shows) the survivalist on every client.</summary>
        private void RpcHide(bool hidden)
        {
            IsHidden = hidden;
            if (Owner != null) Owner.IsInvisible = hidden;
        }

        /// <summary>Asks the server to hide (or show) the survivalist.</summary>
        private void CmdHide(bool hidden) => RpcHide(hidden);

        /// <summary>Ends the hiding.</summary>
        private void ResetDrag()
        {
            if (isLocalPlayer) Managers.PlayerEvents.RemoveAbility(EAbilityType.SurvivalistHide);
            if (isServer) RpcHide(false);
            else CmdHide(false);
        }
    }
}
