/*
 * Plays the potion sorting panel through its gamepad helper's selection callback and direct pour
 * calls. Four sources have six layers each, while the four flasks and four references have two.
 * Each potion's bottom layer sits 100 units further right so the arrow position can be checked. A
 * pour moves the picked source's top visible layer into a flask. Filling the flasks without the
 * first holding a target mix deals a new mix, and filling every flask with a target's mix
 * completes the task. A depth-first search builds pour plans that win or lose on purpose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using Task = Prefabs.UI.Task_Panels.Common.Task;

namespace Tests.TopLevel
{
    public class OrganizePotions_IOTests
    {
        [Fact]
        public void EightPoursMatchingTheTargetsWinAndEightWrongPoursStartANewMix()
        {
            using var kit = new PanelKit();
            kit.Keep(Parts.TaskInput().gameObject);
            var panel = kit.Panel<OrganizePotions_IO>(out var go);
            var helper = Parts.Lists(kit.Add<GamepadTaskHelper>("helper", go.transform));
            Set(helper, "gamepadHelpers", Enumerable.Range(0, 8).Select(i => kit.Add<GamepadHelper>("slot" + i, go.transform)).ToList());
            Set(panel, "gamepadTaskHelper", helper);
            // A source holds the four colours under its two mixed ones, a flask two layers.
            Potion[] Potions(string name, int layers) => Enumerable.Range(0, 4).Select(i =>
            {
                var potion = kit.Add<Potion>(name + i, go.transform);
                Set(potion, "highlightImage", kit.Image(name + i + "highlight", potion.transform));
                potion.liquidImages = Enumerable.Range(0, layers).Select(l => kit.Image(name + i + "liquid" + l, potion.transform)).ToArray();
                // Potion i's bottom layer sits at x = 100·i, so a pour into flask 2 should put the
                // arrow at (200, 0) plus the offset (0, 50).
                potion.liquidImages[0].rectTransform.anchoredPosition = new Vector2(100f * i, 0f);
                return potion;
            }).ToArray();
            var sources = Potions("source", 6);
            Set(panel, "sourcePotions", sources);
            Set(panel, "referencePotions", Potions("reference", 2));
            var flasks = Potions("flask", 2);
            Set(panel, "fillPotions", flasks);
            Set(panel, "sourcePotionColor", new[] { Color.red, Color.blue, Color.yellow, Color.green });
            var arrow = kit.Rect("arrow", go.transform);
            Set(panel, "arrowIndicator", arrow);
            var arrowAnimator = arrow.gameObject.AddComponent<Animator>();
            Set(panel, "arrowAnimator", arrowAnimator);
            Set(panel, "arrowOffset", new Vector2(0f, 50f));
            Set(panel, "soundSource", go.GetComponent<AudioSource>());
            Set(panel, "sfxList", new[] { new AudioClip() });
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            // The helper's private onSelected delegate is called directly to pick a source by
            // index, with a null GamepadHelper.
            var select = (Action<int, GamepadHelper>)Get(helper, "onSelected");
            var task = go.GetComponent<Task>();

            // A pour before a source is picked does nothing.
            panel.AddPotion(0);
            Assert.Equal(0, (int)Get(panel, "colorFilled"));
            // No source is picked, so nothing is counted and source 1 still shows all six layers.
            Assert.Equal(6, sources[1].liquidImages.Count(l => l.color.a > 0));

            // The picked source's top liquid goes into the flask under the arrow.
            select(1, null);
            // The top layer is the last image, index 5; after the pour it is hidden (alpha 0) and
            // becomes the flask's bottom layer.
            Color top = sources[1].liquidImages[5].color;
            panel.AddPotion(2);
            Assert.Equal(top, flasks[2].liquidImages[0].color);
            Assert.Equal(0f, sources[1].liquidImages[5].color.a);
            Assert.Equal(new Vector2(200f, 50f), arrow.anchoredPosition);
            Assert.True(arrowAnimator.GetCurrentAnimatorStateInfo(0).IsName("Destination_Home to 2"));
            // A full flask takes no more.
            panel.AddPotion(2);
            panel.AddPotion(2);
            Assert.Equal(2, (int)Get(panel, "colorFilled"));

            void Pour(List<(int, int)> plan)
            {
                foreach (var (source, flask) in plan)
                {
                    select(source, null);
                    panel.AddPotion(flask);
                }
            }

            // Eight pours that leave the first flask no target's mix: a new mix, the task not done.
            Pour(Plan(sources, flasks, (Color[])Get(panel, "referenceColor"), false));
            Assert.Equal(0, (int)Get(panel, "colorFilled"));
            Assert.All(flasks, f => Assert.Equal(0f, f.liquidImages[0].color.a));
            Assert.False(task.IsComplete);

            // Pours that fill every flask with a target's mix win (a deal that has none is poured wrong for a new one).
            for (int deal = 0; deal < 20 && !task.IsComplete; deal++)
                Pour(Plan(sources, flasks, (Color[])Get(panel, "referenceColor"), true) ?? Plan(sources, flasks, (Color[])Get(panel, "referenceColor"), false));
            Assert.True(task.IsComplete);
            // Twenty frames let the round register the finished task.
            EngineLoop.Run(20);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }

        /// <summary>
        /// A per-channel tolerance of 0.01 lets blended colours match the targets despite float
        /// rounding.
        /// </summary>
        static bool Same(Color a, Color b) => Mathf.Abs(a.r - b.r) <= 0.01f && Mathf.Abs(a.g - b.g) <= 0.01f && Mathf.Abs(a.b - b.b) <= 0.01f && Mathf.Abs(a.a - b.a) <= 0.01f;

        /// <summary>
        /// The pours (source, flask) from the flasks' state that fill them: won, each flask with a target's mix; lost,
        /// the first flask with none.
        /// </summary>
        static List<(int, int)> Plan(Potion[] sources, Potion[] fills, Color[] targets, bool win)
        {
            // Only visible layers (alpha above 0) count, and the last element of each list is the
            // top.
            var stacks = sources.Select(s => s.liquidImages.Select(l => l.color).Where(c => c.a > 0).ToList()).ToArray();
            var flasks = fills.Select(f => f.liquidImages.Select(l => l.color).Where(c => c.a > 0).ToList()).ToArray();
            var pours = new List<(int, int)>();
            var seen = new HashSet<string>();
            bool Search()
            {
                // Done once every flask holds two layers.
                if (flasks.All(f => f.Count == 2)) return true;
                // The key joins source heights and flask colours, so no state is searched twice
                // and the search stays bounded.
                if (!seen.Add(string.Join("|", stacks.Select(s => s.Count)) + string.Join("|", flasks.Select(f => string.Join(",", f))))) return false;
                for (int f = 0; f < 4; f++)
                    for (int s = 0; s < 4; s++)
                    {
                        if (flasks[f].Count == 2 || stacks[s].Count == 0) continue;
                        Color c = stacks[s][^1];
                        // A second layer is right when the half-way blend of the flask's bottom
                        // and the new colour matches a target; for example, red over blue gives
                        // (0.5, 0, 0.5, 1).
                        bool right = flasks[f].Count == 0 || targets.Any(t => Same(t, Color.Lerp(flasks[f][0], c, 0.5f)));
                        // Winning plans skip wrong second layers, while losing plans skip right
                        // ones only in flask 0, so the first flask ends without a target mix.
                        if (flasks[f].Count == 1 && (win ? !right : f == 0 && right)) continue;
                        // Apply the pour and recurse; on failure undo it in reverse so the stacks
                        // match the panel again for the next try.
                        stacks[s].RemoveAt(stacks[s].Count - 1);
                        flasks[f].Add(c);
                        pours.Add((s, f));
                        if (Search()) return true;
                        pours.RemoveAt(pours.Count - 1);
                        flasks[f].RemoveAt(flasks[f].Count - 1);
                        stacks[s].Add(c);
                    }
                return false;
            }
            // Null when no order of pours fills every flask under the chosen rule.
            return Search() ? pours : null;
        }
    }
}
