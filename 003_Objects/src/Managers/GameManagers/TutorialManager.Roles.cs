using System;
using System.Linq;
using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>The tutorial menu's list of roles and its sorting (by the menu's sort setting).</summary>
    public partial class TutorialManager
    {
        /// <summary>The roles the tutorial menu lists, in the order shown.</summary>
        [SerializeField]
        public TutorialRole[] roles = Array.Empty<TutorialRole>();

        /// <summary>Shows every role again and sorts the list by the sort setting.</summary>
        public void SortByCurrentSetting()
        {
            foreach (TutorialRole role in roles)
                role.visible = true;

            SortByCurrentSettingNoActivityChange();
        }

        /// <summary>Sorts the list by the sort setting, leaving which roles show as it is.</summary>
        public void SortByCurrentSettingNoActivityChange()
        {
            string sort = ModularUIManager.Instance.CurrentSortSetting?.name ?? string.Empty;
            roles = sort switch
            {
                "NameA" => roles.OrderBy(r => r.roleName, StringComparer.OrdinalIgnoreCase).ToArray(),
                "NameZ" => roles.OrderByDescending(r => r.roleName, StringComparer.OrdinalIgnoreCase).ToArray(),
                "Difficulty" => roles.OrderBy(r => r.difficulty).ThenBy(r => r.roleName, StringComparer.OrdinalIgnoreCase).ToArray(),
                _ => roles.OrderBy(r => r.roleType).ToArray()
            };
        }

        /// <summary>After the filters were applied: sorts the shown roles first (or every role, without filters).</summary>
        public void SortByRolePreference(bool filtered)
        {
            SortByCurrentSettingNoActivityChange();
            if (filtered)
                roles = roles.OrderByDescending(r => r.visible).ToArray();
        }

        /// <summary>Same as SortByRolePreference; the name sorts keep the filters' visibility too.</summary>
        public void SortByRolePreferenceNoActivityChange(bool filtered) => SortByRolePreference(filtered);
    }
}
