/*
 * Tests LanguageSelectorGrid building one button per localizer language from a template. With the
 * ordering set to de then fr, the ordered languages come first, giving Français then Deutsch,
 * followed by the rest. On activation the current language, English, is selected and expanded.
 * Clicking Deutsch switches the language, moves the selection there and collapses English.
 * Deactivating the grid brings the language back to English.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class LanguageSelectorGridTests
    {
        [Fact]
        public void TheGridListsTheLanguagesWithTheOrderedOnesFirstAndAClickedLanguageIsSelectedAndUsed()
        {
            // The language objects are shared, so each gets an icon sprite here, and the icons are
            // cleared again in cleanup.
            foreach (var language in Localizer.LanguageObjects) language.idIcon = new Sprite();
            var menu = new GameObject("menu");
            menu.AddComponent<EventSystem>();
            // The template is not placed under the menu, so it is destroyed on its own in cleanup.
            var template = Frames.Inactive("language button");
            template.AddComponent<Image>();
            template.AddComponent<Button>();
            template.AddComponent<SimpleUIButtonHandler>();
            Parts.Child(template.transform, "name").AddComponent<Text>();
            template.SetActive(true);
            var go = Frames.Inactive("languages");
            go.transform.SetParent(menu.transform);
            var grid = go.AddComponent<LanguageSelectorGrid>();
            Parts.Fill(grid);
            Set(grid, "ButtonTemplate", template);
            Set(grid, "languageOrdering", new[] { "de", "fr" });
            var container = (GameObject)Get(grid, "GridContainer");
            try
            {
                go.SetActive(true);
                var buttons = container.GetComponentsInChildren<SimpleUIButtonHandler>();
                Assert.Equal(new[] { "Français", "Deutsch", "English", "Español", "Português" }, buttons.Select(b => b.GetComponentInChildren<Text>().text));
                Assert.Equal("en", Localizer.CurrentLanguageCode);
                // Index 2 is English, because the two ordered languages fill indexes 0 and 1.
                Assert.Same(buttons[2].gameObject, EventSystem.current.currentSelectedGameObject);
                Assert.Equal(SimpleUIButtonHandler.UIOrientationState.Expanded, buttons[2].OrientationState);

                buttons[1].GetComponent<Button>().onClick.Invoke();
                Assert.Equal("de", Localizer.CurrentLanguageCode);
                Assert.Same(buttons[1].gameObject, EventSystem.current.currentSelectedGameObject);
                Assert.Equal(SimpleUIButtonHandler.UIOrientationState.NotExpanded, buttons[2].OrientationState);

                // Deactivating the grid restores English even after Deutsch was clicked.
                go.SetActive(false);
                Assert.Equal("en", Localizer.CurrentLanguageCode);
            }
            finally
            {
                foreach (var language in Localizer.LanguageObjects) language.idIcon = null;
                Object.DestroyImmediate(menu);
                Object.DestroyImmediate(template);
            }
        }
    }
}
