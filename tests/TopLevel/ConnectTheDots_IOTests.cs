/*
 * Checks that the dot panel, opened by toggling its task, plays one of its dot groups and clears
 * the rest. The panel is built from a kit: a main frame of six framed slots, and groups that each
 * own one dot, six circles and six buttons, for two, three and four groups.
 */
using System.Linq;
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class ConnectTheDots_IOTests
    {
        [Theory]
        [InlineData(2)]
        [InlineData(3)]
        [InlineData(4)]
        public void OpenedWithTheMouseThePanelPlaysOneOfItsGroupsAndClearsTheOthers(int groups)
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<ConnectTheDots_IO>(out var go);
            var mainFrame = kit.Rect("main frame", go.transform);
            for (int i = 0; i < 6; i++)
                kit.Rect("used", kit.Image("frame" + i, mainFrame).transform);
            DotGroup[] dotGroups = Enumerable.Range(0, groups).Select(g => new DotGroup
            {
                parent = kit.Rect("group" + g, go.transform).gameObject,
                dots = new[] { kit.Rect("dot" + g, go.transform).gameObject },
                dotCircles = Enumerable.Range(0, 6).Select(i => kit.Image("circle" + g + i, go.transform).gameObject).ToArray(),
                coverImgs = new Image[0],
                dotButtons = Enumerable.Range(0, 6).Select(i => kit.Add<Button>("button" + g + i, go.transform)).ToArray()
            }).ToArray();
            Set(panel, "dotGroups", dotGroups);
            Set(panel, "dotColors", new[] { Color.white, Color.red });
            Set(panel, "lines", Enumerable.Range(0, groups).Select(g => kit.Rect("line" + g, go.transform).gameObject).ToArray());
            Set(panel, "sfx", kit.Add<SfxGroup>("sfx", go.transform));
            Set(panel, "mainFrame", mainFrame);
            Set(panel, "gamepadTaskHelper", kit.Helper());
            // ToggleInteract opens the task, and a tenth of a second lets the panel pick and show
            // its group.
            kit.TaskFor(go).ToggleInteract();
            Frames.Wait(0.1f);

            // The mouse on the horizontal axis takes the group ten on from the round's variant (0), round the groups there are.
            var played = (DotGroup)Get(panel, "currentGroup");
            // Worked: 10 % 2 gives group 0, 10 % 3 gives 1, 10 % 4 gives 2.
            Assert.Same(dotGroups[10 % groups], played);
            Assert.True(played.dotCircles[0].activeSelf);
            Assert.True(played.dots[0].activeSelf);
            // Only the played group's dot stays active.
            Assert.All(dotGroups.Where(g => g != played), g => Assert.False(g.dots[0].activeSelf));
            kit.NoErrors();
        }
    }
}
