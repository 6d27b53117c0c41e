/*
 * Abstract base for task-farming roles: it gives every subclass the same localized game-type label
 * and turns off both the spotlight override and the need for a team in the translated name.
 */
using Assets.Scripts;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.PlayerManagers;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.TaskFarming
{
    [Preserve]
    public abstract class TaskFarmingRole : GGDRole
    {
        #region Game Feature
        public override string GameType => Localization.Instance.GetLocalizedString("ext_tf");
        public override bool HasSpotlightOverride => false;
        public override bool TranslationNameRequiresTeam => false;
        #endregion
    }
}
