/*
 * Builds the sandbox settings panel and checks which category container is active after a general
 * button is clicked or Init is called. The constructor fills the panel's private fields: five
 * general buttons, a goose and a duck faction button, and a container for every category except
 * the first enum value. It also gives the map scroll rect a masked viewport and the search field a
 * placeholder child, and only then activates the panel. A sandbox settings handler and an
 * EventSystem are created first, so both exist by the time the panel starts up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Handlers.Sandbox;
using UnityEngine;
using Xunit;
using Category = Handlers.Sandbox.SandboxSettingHandler.ESandboxCategory;

namespace Tests.Handlers
{
    public class SandboxSettingTests
    {
        private readonly SandboxSettingHandler panel;
        private readonly ModularUIButtonHandler[] generalButtons;

        /// <summary>The sandbox settings panel with its general buttons, faction buttons and a container for each category.</summary>
        public SandboxSettingTests()
        {
            new GameObject("sandbox").AddComponent<SandboxSandboxSettingsHandler>();
            new GameObject("event system").AddComponent<UnityEngine.EventSystems.EventSystem>();
            panel = UIParts.Prefab<SandboxSettingHandler>("sandbox settings");
            Fields.Set(panel, "gamepadNavHelper", panel.gameObject.AddComponent<GamepadNavHelper>());
            generalButtons = Enumerable.Range(0, 5).Select(i => UIParts.ModularButton("general " + i)).ToArray();
            Fields.Set(panel, "generalButtons", generalButtons);
            Fields.Set(panel, "roleFactionButtons", new[] { UIParts.ModularButton("goose"), UIParts.ModularButton("duck") });
            // Skip(1) leaves the first category value without a handler or container.
            Fields.Set(panel, "categoryHandlers", Enum.GetValues(typeof(Category)).Cast<Category>().Skip(1)
                .Select(id => new SandboxSettingHandler.SandboxCategoryHandler { id = id, container = new GameObject(id + " container") }).ToList());
            var scroll = (UnityEngine.UI.ScrollRect)Fields.Get(panel, "mapScrollRect");
            scroll.viewport = new GameObject("viewport", typeof(RectTransform), typeof(UnityEngine.UI.RectMask2D)).GetComponent<RectTransform>();
            scroll.viewport.SetParent(scroll.transform);
            var search = (TMPro.TMP_InputField)Fields.Get(panel, "searchInputField");
            new GameObject("placeholder", typeof(RectTransform)).transform.SetParent(search.transform);
            panel.gameObject.SetActive(true);
        }

        /// <summary>
        /// Reads the container's own active flag, not whether it is active in the hierarchy.
        /// </summary>
        private bool Shown(Category id) => panel.GetCategoryHandler(id).container.activeSelf;

        [Fact]
        public void TheMapButtonShowsTheMapSettingsAlone()
        {
            // The first general button is the map button. Clicking it shows the Map container and
            // hides General and Roles.
            generalButtons[0].button.onClick.Invoke();

            Assert.True(Shown(Category.Map));
            Assert.False(Shown(Category.General));
            Assert.False(Shown(Category.Roles));
        }
    
        [Fact]
        public void StartingAStandAloneSandboxShowsTheRoles()
        {
            // Init with no other setup shows the Roles container and not General.
            panel.Init();

            Assert.True(Shown(Category.Roles));
            Assert.False(Shown(Category.General));
        }
    }
}
