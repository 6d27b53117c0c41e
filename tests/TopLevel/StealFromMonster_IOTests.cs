/*
 * Tests the steal-from-monster panel. Open wires three monster items, the eye-state images, the
 * sounds and the drag locations into the panel's private fields. It adds a HUD, pushes the panel
 * as the gamepad page highlighter's task, then activates it for one frame. One test expects three
 * hits to reveal the third item. The other runs frames until the eye opens and then until it
 * leaves Open, expecting Closed both then and 0.4 seconds later.
 */
using System.Linq;
using Tests.Prefabs;
using UnityEngine;
using Xunit;
using static Tests.Fields;
using Eye = StealFromMonster_IO.MonsterEyeState;

namespace Tests.TopLevel
{
    public class StealFromMonster_IOTests
    {
        /// <summary>The panel open on the gamepad's page, with three items, the monster's eye and its sounds.</summary>
        static StealFromMonster_IO Open(PanelKit kit, out StealFromMonster_IO.MonsterItem[] items)
        {
            var panel = kit.Panel<StealFromMonster_IO>(out var go);
            items = Enumerable.Range(0, 3).Select(i => new StealFromMonster_IO.MonsterItem
            {
                sprite = kit.Image("sprite " + i, go.transform),
                item = kit.Image("item " + i, go.transform),
            }).ToArray();
            Set(panel, "items", items);
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform));
            Set(panel, "itemParent", kit.Rect("item parent", go.transform).transform);
            Set(panel, "DraggableLocation", kit.Rect("drag point", go.transform).transform);
            Set(panel, "locations", new[] { kit.Rect("location", go.transform).transform });
            Set(panel, "wingObj", kit.Image("wing", go.transform));
            // Three eye images, one per eye state, each matched by one of the three sounds below.
            Set(panel, "monsterEyeStateImgs", new[] { kit.Image("closed", go.transform), kit.Image("partial", go.transform), kit.Image("open", go.transform) });
            Set(panel, "monsterSfxList", new[] { new AudioClip(), new AudioClip(), new AudioClip() });
            Set(panel, "monsterSoundSource", go.GetComponent<AudioSource>());
            kit.Keep(new GameObject("hud")).AddComponent<HUD_IO>();
            // The panel becomes the highlighter's page task before it is activated.
            kit.Keep(new GameObject("page")).AddComponent<GamepadPageHighlighter_IO>().Tasks.Push(new GamepadPageHighlighter_IO.PageTask { task = panel });
            go.SetActive(true);
            EngineLoop.Run(1);
            return panel;
        }

        [Fact]
        public void AHitWhenTheCountReachesTheLastItemShowsThatItem()
        {
            using var kit = new PanelKit();
            var panel = Open(kit, out var items);

            // Three hits bring the count to the last item, index 2.
            for (int i = 0; i < 3; i++)
                panel.HitTarget();

            Assert.True(items[2].item.gameObject.activeSelf);
            kit.NoErrors();
        }

        [Fact]
        public void OnceOpenTheEyeClosesAndStaysClosedAWhile()
        {
            using var kit = new PanelKit();
            var panel = Open(kit, out _);

            // Each loop is capped at 300 frames: the first waits for Open, the second for the eye
            // to leave Open. The test fails on the assertion rather than hanging if the eye never
            // changes.
            for (int frame = 0; frame < 300 && (Eye)Get(panel, "monsterEyeState") != Eye.Open; frame++) EngineLoop.RunFrame();
            for (int frame = 0; frame < 300 && (Eye)Get(panel, "monsterEyeState") == Eye.Open; frame++) EngineLoop.RunFrame();
            Assert.Equal(Eye.Closed, (Eye)Get(panel, "monsterEyeState"));

            // The eye waits at least half a second before it opens again.
            Frames.Wait(0.4f);
            Assert.Equal(Eye.Closed, (Eye)Get(panel, "monsterEyeState"));
            kit.NoErrors();
        }
    }
}
