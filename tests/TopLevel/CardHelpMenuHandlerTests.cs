/*
 * Checks how CardHelpMenuHandler moves between its pages and opens the card table's help. A lounge
 * supplies the game and its help menu; three page objects and three buttons shaped like the
 * prefab's are attached, and the buttons' release events are invoked directly. The steps depend on
 * order, since each starts on the page the previous one left.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests.TopLevel
{
    public class CardHelpMenuHandlerTests
    {
        /// <summary>A button of the help menu as its prefab holds it: Background/Outline/Fill pictures under the button.</summary>
        static SpriteButton Button(GameObject page, string name)
        {
            // Each part is nested in the previous one, so Fill sits under Outline, which sits
            // under Background, under the button.
            var button = new GameObject(name);
            button.transform.SetParent(page.transform);
            Transform parent = button.transform;
            foreach (string part in new[] { "Background", "Outline", "Fill" })
            {
                var child = new GameObject(part);
                child.transform.SetParent(parent);
                child.AddComponent<SpriteRenderer>();
                parent = child.transform;
            }
            return button.AddComponent<SpriteButton>();
        }

        [Fact]
        public void RulesOpensTheRulesPageBackReturnsToTheFirstAndPlayOpensTheTablesHelpOnItsFirstPage()
        {
            using var lounge = new CardLounge("help-room");
            var menu = (CardHelpMenuHandler)Tests.Fields.Get(lounge.Game, "helpMenu");
            var pages = new GameObject[3];
            for (int i = 0; i < 3; i++) { pages[i] = new GameObject("page" + i); pages[i].transform.SetParent(menu.transform); }
            SpriteButton play = Button(pages[0], "PlayButton"), rules = Button(pages[0], "RulesButton"), back = Button(pages[1], "BackButton");
            menu.pages = pages;
            menu.buttons = new[] { play, rules, back };
            menu.cardGame = lounge.Game;
            // The menu is moved under the game object before any button is used.
            menu.transform.SetParent(lounge.Game.transform);
            // Only the first page is active before any button is pressed.
            Assert.True(pages[0].activeSelf);
            Assert.False(pages[1].activeSelf || pages[2].activeSelf);

            // Rules jumps to the third page (index 2), not to the next one.
            rules.onRelease.Invoke();
            Assert.True(pages[2].activeSelf);
            Assert.False(pages[0].activeSelf);
            // Starting on page 1 gives Back a page to return from.
            menu.SetPage(1);
            back.onRelease.Invoke();
            Assert.True(pages[0].activeSelf);
            Assert.False(pages[1].activeSelf);

            menu.NextPage();
            // After NextPage, Play opens the help panel; two frames later the panel is active and
            // shown on its first page.
            play.onRelease.Invoke();
            EngineLoop.Run(2);
            Assert.True(menu.panel.activeSelf);
            Assert.True(pages[0].activeSelf);
            // Only errors naming the help menu or CardGame fail the test; other lounge errors are
            // tolerated.
            Assert.DoesNotContain(lounge.Errors, e => e.Contains("CardHelpMenuHandler") || e.Contains("CardGame."));
        }
    }
}
