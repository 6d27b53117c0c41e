using System.Collections.Generic;
using Handlers.SettingsHandler;
using Managers;
using Objects.PlayerRoles;
using UnityEngine;

/// <summary>
/// The role panels' common steps.
/// </summary>
public static class RoleHandlerMethods
{
    /// <summary>Lists the roles left out under the container, one entry of the prefab each.</summary>
    public static void SpawnRoleExclusionPanel(ExcludedRoleUI prefab, Transform container, AggressorRoleHandler roleHandler, List<RoleType> excludedRoles)
    {
        foreach (RoleType role in excludedRoles)
        {
            ExcludedRoleUI entry = Object.Instantiate(prefab, container);
            entry.name = role.ToString();
            GGDRole roleObject = roleHandler != null ? roleHandler.GetRole(role) : null;
            entry.GenerateRole(role, roleObject, roleObject == null ? MainManager.Instance.GetRoleIconSprite(role) : null, null);
        }
    }
}
