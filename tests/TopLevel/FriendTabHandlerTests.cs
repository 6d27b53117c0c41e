/*
 * Builds two friend tabs as siblings under one parent, each with its contents nested under a
 * scroll view and a viewport. It checks that SwitchTab on either handler shows only the chosen
 * tab's contents. Every tab image should get the chosen sprite and every title the chosen colour.
 * The sprite, colour and title arrays are shared, so index i sets tab i's look for all tabs at
 * once.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class FriendTabHandlerTests
    {
        [Fact]
        public void SwitchingTabsOpensOnlyTheChosenTabsListAndGivesEveryTabTheChosenLook()
        {
            var tabs = new GameObject("friend tabs", typeof(RectTransform));
            try
            {
                var sprites = new[] { Parts.Picture(), Parts.Picture() };
                var colours = new[] { Color.red, Color.blue };
                var handlers = new FriendTabHandler[2];
                var containers = new GameObject[2];
                var texts = new TMP_Text[2];
                for (int i = 0; i < 2; i++)
                {
                    var tab = new GameObject("tab " + i, typeof(RectTransform));
                    tab.transform.SetParent(tabs.transform);
                    var scroll = new GameObject("scroll view", typeof(RectTransform));
                    scroll.transform.SetParent(tab.transform);
                    var viewport = new GameObject("viewport", typeof(RectTransform));
                    viewport.transform.SetParent(scroll.transform);
                    containers[i] = new GameObject("contents", typeof(RectTransform));
                    containers[i].transform.SetParent(viewport.transform);
                    texts[i] = Parts.Child(tab.transform, "title").AddComponent<TextMeshProUGUI>();
                    handlers[i] = tab.AddComponent<FriendTabHandler>();
                    Set(handlers[i], "tabImage", tab.AddComponent<Image>());
                    Set(handlers[i], "container", containers[i]);
                    Set(handlers[i], "activeSprites", sprites);
                    Set(handlers[i], "activeColors", colours);
                }
                // Every handler gets the full list of titles, so a switch from either one
                // recolours both.
                foreach (var handler in handlers) Set(handler, "activeTexts", texts);

                // Although it is called on the first tab's handler, the switch is expected to hide
                // that tab's own contents and restyle the other tab's image too.
                handlers[0].SwitchTab(1);
                Assert.False(containers[0].activeSelf);
                Assert.True(containers[1].activeSelf);
                Assert.All(handlers, h => Assert.Same(sprites[1], ((Image)Get(h, "tabImage")).sprite));
                Assert.All(texts, t => Assert.Equal(Color.blue, t.color));

                handlers[1].SwitchTab(0);
                Assert.True(containers[0].activeSelf);
                Assert.False(containers[1].activeSelf);
                Assert.Equal(Color.red, texts[1].color);
            }
            finally { Object.DestroyImmediate(tabs); }
        }
    }
}
