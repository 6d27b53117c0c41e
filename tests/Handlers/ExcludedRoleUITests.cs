/*
 * Builds a role square with its icon, a parent for excluded entries and an entry prefab, then
 * calls CreateList once per mode. A mode passed true gets one entry, named after the mode and
 * showing the square's icon sprite. Passing false for a mode that is already listed removes that
 * entry. Entries are read only after a frame has run, and inactive children are included so hidden
 * entries still count.
 */
using System.Linq;
using Handlers.SettingsHandler;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Handlers
{
    public class ExcludedRoleUITests
    {
        [Fact]
        public void ARoleSquareListsTheModesItsRoleIsExcludedFromEachWithTheRolesIcon()
        {
            // The square as the draft settings hold it: its icon, the excluded list's parent and entry prefab.
            var square = Frames.Inactive("role square").AddComponent<RoleSquareSettingsHandler>();
            square.icon = new GameObject("icon").AddComponent<Image>();
            square.icon.sprite = Parts.Picture();
            square.excludedRolesParent = new GameObject("excluded").transform;
            var prefab = Frames.Inactive("excluded role").AddComponent<ExcludedRoleUI>();
            prefab.icon = new GameObject("entry icon").AddComponent<Image>();
            prefab.icon.transform.SetParent(prefab.transform);
            square.excludedRolePrefab = prefab;

            // Hunt is passed false, so it never gets an entry; the expected list is Classic then
            // Infection, in the order they were created.
            square.CreateList("Classic", true);
            square.CreateList("Hunt", false);
            square.CreateList("Infection", true);
            EngineLoop.RunFrame();

            var entries = square.excludedRolesParent.GetComponentsInChildren<ExcludedRoleUI>(true);
            Assert.Equal(new[] { "Classic", "Infection" }, entries.Select(e => e.name));
            Assert.All(entries, e => Assert.Same(square.icon.sprite, e.icon.sprite));

            // Switching Classic to false after it was listed drops only that entry, and Infection
            // is left in place.
            square.CreateList("Classic", false);
            EngineLoop.RunFrame();
            Assert.Equal(new[] { "Infection" }, square.excludedRolesParent.GetComponentsInChildren<ExcludedRoleUI>(true).Select(e => e.name));
        }
    }
}
