/*
 * Tests the GoalKeeper_IO panel, whose targets, shooters and keepers are private nested types, so
 * the helpers build them by reflection. Nested creates one nested instance and sets its fields by
 * name. ListOf gathers instances into a List of that nested type and can copy it into a typed
 * array, to match whether the panel field is an array or a list. The test checks that opening
 * spawns one ball per shooter and advances the bonus bar, that hovering colours the targets, and
 * that a click completes the task.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Prefabs.UI.Task_Panels.Bonus;
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using Object = UnityEngine.Object;
using Task = Prefabs.UI.Task_Panels.Common.Task;

namespace Tests.TopLevel
{
    public class GoalKeeper_IOTests
    {
        static object Nested(string type, params (string name, object value)[] fields)
        {
            // GetNestedType with NonPublic finds only non-public nested types; a public or
            // misspelt name returns null, and CreateInstance then throws.
            object value = Activator.CreateInstance(typeof(GoalKeeper_IO).GetNestedType(type, BindingFlags.NonPublic));
            foreach (var (name, v) in fields) Set(value, name, v);
            return value;
        }

        static IList ListOf(string type, IEnumerable<object> items, bool array)
        {
            Type t = typeof(GoalKeeper_IO).GetNestedType(type, BindingFlags.NonPublic);
            // A List<object> could not be assigned to the panel's typed field, so the list is
            // built with the nested type as its element type.
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(t));
            foreach (var item in items) list.Add(item);
            if (!array) return list;
            // For arrays, the typed list is copied into an array of the same element type; for
            // example, three KeeperTargetButton items become a KeeperTargetButton[3].
            var result = Array.CreateInstance(t, list.Count);
            list.CopyTo(result, 0);
            return result;
        }

        [Fact]
        public void OpeningReadiesABallPerShooterAndMovesTheBonusBarAndLockingTheSelectedTargetWinsTheRound()
        {
            using var kit = new PanelKit();
            kit.Keep(Parts.TaskInput().gameObject);
            var bar = kit.Keep(new GameObject("bonus bar")).AddComponent<ProgressBar>();
            var panel = kit.Panel<GoalKeeper_IO>(out var go);
            Set(panel, "gamepadHelper", kit.Add<GamepadTaskHelper>("helper", go.transform));
            var visuals = new Image[3];
            var targets = ListOf("KeeperTargetButton", Enumerable.Range(0, 3).Select(i =>
            {
                var button = kit.Add<EventTrigger>("target" + i, go.transform);
                visuals[i] = kit.Image("visual" + i, button.transform);
                return Nested("KeeperTargetButton", ("button", button), ("rectPosition", button.transform), ("visual", visuals[i]), ("rectVisual", visuals[i].rectTransform));
            }), true);
            Set(panel, "targets", targets);
            object Entity(string name) => Nested("Entity", ("root", kit.Rect(name, go.transform).gameObject), ("animator", kit.Add<Animator>(name + " animator", go.transform)));
            var shooters = ListOf("Entity", new[] { Entity("shooter0"), Entity("shooter1") }, false);
            Set(panel, "shooters", shooters);
            Set(panel, "keepers", ListOf("Entity", new[] { Entity("keeper") }, false));
            var bullets = kit.Rect("bullets", go.transform);
            Set(panel, "bulletsParent", bullets);
            var ball = kit.Keep(Frames.Inactive("ball"));
            Parts.Fill(ball.AddComponent<GoalKeeper_IO_Bullet>());
            Set(panel, "bulletPrefab", ball);
            Set(panel, "maskTransform", kit.Rect("mask", go.transform));
            Set(panel, "goalCenterPoint", kit.Rect("goal", go.transform));
            Set(panel, "sfx", new AudioClip[0]);
            Set(panel, "keeperSelectedTargetColor", Color.yellow);
            Set(panel, "keeperUnselectedTargetColor", Color.gray);
            var round = kit.TaskFor(go);
            round.ToggleInteract();

            // The ball count follows the shooter list: two entities in, two children of
            // bulletsParent out.
            Assert.Equal(2, bullets.childCount);
            Assert.All(((IEnumerable)shooters).Cast<object>(), s => Assert.False(((GameObject)Get(s, "root")).activeSelf));
            Frames.Wait(0.1f);
            Assert.Equal(1, bar.Step);

            var second = (EventTrigger)Get(((IList)targets)[1], "button");
            second.OnPointerEnter(new PointerEventData(null));
            // Alpha is dropped before comparing, so only the RGB of the hovered and unhovered
            // colours is checked.
            Assert.Equal(Color.yellow, new Color(visuals[1].color.r, visuals[1].color.g, visuals[1].color.b));
            Assert.Equal(Color.gray, new Color(visuals[0].color.r, visuals[0].color.g, visuals[0].color.b));
            Assert.False(go.GetComponent<Task>().IsComplete);
            // The click goes to the same target that was just hovered, which the panel now treats
            // as selected.
            second.OnPointerClick(new PointerEventData(null));
            Assert.True(go.GetComponent<Task>().IsComplete);
            kit.NoErrors();
        }
    }
}
