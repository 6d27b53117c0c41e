/*
 * Builds a SelectHerbs panel by hand from eight herb infos, eight selectable shelf slots and three
 * target herbs, then switches it to interactive through the kit's task. The herbs to pick are
 * recovered by matching each target's sketch sprite back to its info, and each info's filled
 * sprite back to the slot showing it, so the test holds whichever three herbs the panel lists and
 * however it orders the shelf. A herb that is not listed is picked first, and the task must still
 * be open after two correct picks and complete only on the third.
 */
using System.Linq;
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using Task = Prefabs.UI.Task_Panels.Common.Task;

namespace Tests.TopLevel
{
    public class SelectHerbsTests
    {
        [Fact]
        public void OpenedTheShelfShowsEveryHerbAndPickingEachListedHerbCrossesItOffUntilTheLastCompletesTheTask()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<SelectHerbs>(out var go);
            // The test compares sprites only by reference, so each one needs nothing but a rect;
            // the name just tells the twenty-four sprites apart when inspected.
            Sprite NewSprite(string name) { var s = Sprite.Create(null, new Rect(0, 0, 10, 10), Vector2.zero); s.name = name; return s; }
            var infos = Enumerable.Range(0, 8).Select(i => new SelectHerbs.HerbsInfo { filledSprite = NewSprite("filled" + i), pulledSprite = NewSprite("pulled" + i), sketchSprite = NewSprite("sketch" + i) }).ToArray();
            var herbs = Enumerable.Range(0, 8).Select(i =>
            {
                var herb = kit.Add<SelectableHerb>("herb" + i, go.transform);
                // Set writes the private serialized fields by name, standing in for the wiring a
                // prefab would hold.
                Set(herb, "rect", herb.transform);
                Set(herb, "herbImage", kit.Image("herb image", herb.transform));
                Set(herb, "potImage", kit.Image("pot", herb.transform));
                Set(herb, "highlightImage", kit.Image("highlight", herb.transform));
                Set(herb, "button", kit.Add<Button>("button", herb.transform));
                // Each slot gets its own fresh event so the panel has something to listen on when
                // a slot is picked.
                herb.OnSelected = new UnityEvent();
                return herb;
            }).ToArray();
            var targets = Enumerable.Range(0, 3).Select(i =>
            {
                var target = kit.Add<TargetHerb>("target" + i, go.transform);
                Set(target, "rectTransform", target.transform);
                Set(target, "crossImage", kit.Image("cross", target.transform));
                Set(target, "herbImage", kit.Image("sketch", target.transform));
                return target;
            }).ToArray();
            Set(panel, "herbInfos", infos);
            Set(panel, "selectableHerbs", herbs);
            Set(panel, "targetHerbs", targets);
            Set(panel, "crossSprites", new[] { NewSprite("cross") });
            Set(panel, "objectsSfxList", new AudioClip[0]);
            Set(panel, "paperSfxList", new AudioClip[0]);
            // The helper sits on an inactive object, so its component exists for the panel to
            // reference while its Unity callbacks stay off.
            Set(panel, "gamepadTaskHelper", kit.Keep(Frames.Inactive("helper")).AddComponent<GamepadTaskHelper>());
            // Nothing is asserted before this call; every check below relies on the panel having
            // filled the shelf and the targets once the task turns interactive.
            kit.TaskFor(go).ToggleInteract();

            Image HerbImage(Component c) => (Image)Get(c, "herbImage");
            // Eight distinct filled sprites must equal the set shown by eight slots, which is only
            // possible if each slot shows a different one, so no herb is missing or doubled.
            Assert.Equal(infos.Select(i => i.filledSprite).ToHashSet(), herbs.Select(h => HerbImage(h).sprite).ToHashSet());
            // Single throws if a target's sketch matches no info or more than one, so each target
            // must show exactly one herb's sketch.
            var listed = targets.Select(t => infos.Single(i => i.sketchSprite == HerbImage(t).sprite)).ToArray();
            SelectableHerb Showing(SelectHerbs.HerbsInfo info) => herbs.Single(h => HerbImage(h).sprite == info.filledSprite);

            var picks = listed.Select(Showing).ToArray();
            // With eight infos and three listed, at least five herbs are unlisted, so First always
            // finds one to use as the wrong pick.
            Showing(infos.First(i => !listed.Contains(i))).Select();
            picks[0].Select();
            picks[1].Select();
            // A picked slot swaps its filled sprite for that herb's pulled sprite.
            Assert.Same(listed[1].pulledSprite, HerbImage(picks[1]).sprite);
            // Picking the first listed herb crosses off the first target.
            Assert.True(((Image)Get(targets[0], "crossImage")).gameObject.activeSelf);
            // Two correct picks out of three, plus the wrong one, must leave the task open.
            Assert.False(go.GetComponent<Task>().IsComplete);
            picks[2].Select();
            Assert.True(go.GetComponent<Task>().IsComplete);
            kit.NoErrors();
        }
    }
}
