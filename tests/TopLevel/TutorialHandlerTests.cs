/*
 * Tests the tutorial role menu. A shared builder, also used by the role filter panel tests,
 * assembles the menu: a manager holding the roles, a modular UI with eleven rows, two role boxes
 * each with one display per role, and the handler's texts, containers, sprite, buttons, search
 * field and sandbox button. The handler's object starts inactive so every field is wired before it
 * is enabled. One test opens the menu and steps through roles, and the other applies role and map
 * filters and then clears them. Every object made is returned in a list so the tests can destroy
 * it along with the roles manager singleton.
 */
using System.Collections.Generic;
using System.Linq;
using Managers.GameManagers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class TutorialHandlerTests
    {
        /// <summary>The tutorial menu as its scene holds it: the manager's roles, the rows, the two role boxes and the handler's parts.</summary>
        internal static (TutorialHandler handler, TutorialManager manager, List<Object> made) Menu(params TutorialRole[] roles)
        {
            // Every object created is collected here so callers can destroy it all, and the
            // handler's own game object is added as well.
            var made = new List<Object>();
            // Local helper that makes a fresh game object, records it and returns the added
            // component.
            T Make<T>(string name) where T : Component { var go = new GameObject(name); made.Add(go); return go.AddComponent<T>(); }
            var manager = Make<TutorialManager>("tutorial");
            manager.roles = roles;
            var modular = Make<ModularUIManager>("modular ui");
            // Eleven rows are created whatever the number of roles.
            modular.uiRows = Enumerable.Range(0, 11).Select(i => { var row = new GameObject("row" + i); made.Add(row); return row; }).ToArray();
            // Inactive, so the handler's enable-time setup runs only after all its fields are set.
            var go = Frames.Inactive("tutorial menu");
            made.Add(go);
            var handler = go.AddComponent<TutorialHandler>();
            var boxes = new TutorialBox[2];
            for (int b = 0; b < 2; b++)
            {
                boxes[b] = Make<TutorialBox>("box" + b);
                // Each role gets a display whose item copies its name and lock flag and adds a
                // description, a lock alpha of 0.5 and the map text Mall; the tests read these
                // values back.
                boxes[b].roleDisplays = roles.Select((r, i) => new TutorialBox.RoleDisplay
                {
                    roleFrontIcon = Make<Image>("front"), roleBackIcon = Make<Image>("back"),
                    item = new TutorialItem { title = r.roleName, description = r.roleName + " desc", locked = r.locked, lockImageAlphaProportion = 0.5f, maps = "Mall" }
                }).ToArray();
            }
            // The handler's fields are private, so they are filled by reflection through Set.
            Set(handler, "tutorialBoxes", boxes);
            foreach (string name in new[] { "headerText" }) Set(handler, name, Make<TextMeshProUGUI>(name));
            foreach (string name in new[] { "roleTitle", "roleDesc", "mapsText" }) Set(handler, name, Make<TextMeshProUGUI>(name));
            foreach (string name in new[] { "roleDescContainer", "roleContainer", "roleWithAbilityContainer" }) Set(handler, name, Make<RectTransform>(name).gameObject);
            Set(handler, "roleSprite", Make<Image>("roleSprite"));
            Set(handler, "backButton", Make<Button>("back"));
            Set(handler, "searchInput", Make<TMP_InputField>("search"));
            var sandbox = UIParts.ModularButton("sandbox");
            made.Add(sandbox.gameObject);
            Set(handler, "sandboxButton", sandbox);
            return (handler, manager, made);
        }

        [Fact]
        public void TheMenuOpensOnTheRolesBoxWithLockedRolesDimmedAndStepsThroughRolesWrappingAround()
        {
            var chef = new TutorialRole { roleType = RoleType.Hunter, roleName = "HH Chef", locked = true };
            var ann = new TutorialRole { roleType = RoleType.Survivor, roleName = "Ann", locked = false, visible = false };
            // The chef is a locked hunter and Ann an unlocked, hidden survivor, so the test can
            // see the locked dimming and that opening the menu makes every role visible.
            var (handler, manager, made) = Menu(chef, ann);
            var boxes = (TutorialBox[])Get(handler, "tutorialBoxes");
            try
            {
                // Enabling and running one frame opens the menu on the first box under the ROLES
                // header.
                handler.gameObject.SetActive(true);
                EngineLoop.Run(1);
                Assert.Equal("ROLES", ((TextMeshProUGUI)Get(handler, "headerText")).text);
                Assert.True(boxes[0].gameObject.activeSelf);
                Assert.False(boxes[1].gameObject.activeSelf);
                Assert.True(ann.visible);
                // Sorted by faction (the role's type), the tiles follow the manager's order.
                Assert.Equal(new[] { chef, ann }, manager.roles);
                // The locked role's front icon takes the locked color and the unlocked one the
                // reset color, while the back icons take the hunter or survivor color from the
                // roles manager.
                Assert.Equal(boxes[0].roleDisplays[0].roleFrontIconLocked, boxes[0].roleDisplays[0].roleFrontIcon.color);
                Assert.Equal(boxes[0].roleDisplays[1].roleFrontIconReset, boxes[0].roleDisplays[1].roleFrontIcon.color);
                Assert.Equal(RolesManager.Instance.hunterColor, boxes[0].roleDisplays[0].roleBackIcon.color);
                Assert.Equal(RolesManager.Instance.survivorColor, boxes[0].roleDisplays[1].roleBackIcon.color);

                // With two roles, a step either way from index 0 reaches 1, and the next step
                // wraps back to 0, so the index stays in range.
                handler.NextRole(left: true);
                Assert.Equal(1, boxes[0].currentRole);
                Assert.Equal("Ann", ((TextMeshProUGUI)Get(handler, "roleTitle")).text);
                Assert.Equal("Maps: Mall", ((TextMeshProUGUI)Get(handler, "mapsText")).text);
                // The sandbox button is interactable for the unlocked Ann and not for the locked
                // chef.
                Assert.True(((ModularUIButtonHandler)Get(handler, "sandboxButton")).interactable);

                handler.NextRole(left: false);
                Assert.Equal(0, boxes[0].currentRole);
                Assert.Equal("HH Chef", ((TextMeshProUGUI)Get(handler, "roleTitle")).text);
                // The locked chef's role sprite takes the item's lock alpha of 0.5.
                Assert.Equal(0.5f, ((Image)Get(handler, "roleSprite")).color.a);
                Assert.False(((ModularUIButtonHandler)Get(handler, "sandboxButton")).interactable);
            }
            finally
            {
                foreach (var obj in made) Object.DestroyImmediate(obj);
                // The roles manager singleton is destroyed so it does not carry over into other
                // tests.
                Object.DestroyImmediate(RolesManager.Instance.gameObject);
            }
        }

        [Fact]
        public void FiltersShowOnlyRolesMatchingTheChosenRolesAndMapGroupsAndListThemFirst()
        {
            var chef = new TutorialRole { roleType = RoleType.Hunter, roleName = "HH Chef", filterValue = 3, MapFilters = new[] { 1 } };
            var brute = new TutorialRole { roleType = RoleType.Hunter, roleName = "HH Brute", filterValue = 3, MapFilters = new[] { 2 } };
            var ann = new TutorialRole { roleType = RoleType.Survivor, roleName = "Ann", filterValue = 5, MapFilters = new[] { 1 } };
            var (handler, manager, made) = Menu(chef, brute, ann);
            try
            {
                handler.gameObject.SetActive(true);
                EngineLoop.Run(1);
                // With 3 in the first list, the second empty and 2 in the third, only the chef is
                // expected to stay visible, and it moves to the front of the manager's list.
                handler.ApplyFilters(new List<int> { 3 }, new List<int>(), new List<int> { 2 });
                Assert.True(chef.visible);
                Assert.False(brute.visible);
                Assert.False(ann.visible);
                Assert.Same(chef, manager.roles[0]);

                // Empty lists clear every filter, so all roles show again.
                handler.ApplyFilters(new List<int>(), new List<int>(), new List<int>());
                Assert.All(manager.roles, r => Assert.True(r.visible));
            }
            finally
            {
                foreach (var obj in made) Object.DestroyImmediate(obj);
                Object.DestroyImmediate(RolesManager.Instance.gameObject);
            }
        }
    }
}
