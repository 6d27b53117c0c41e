/*
 * Exercises how PlungeToilet_IO counts plunges. The setup has a plunger drag item, a handle, upper
 * and lower target objects, and a reflected RandomRange fixed at exactly two plunges. Picking up
 * the plunger shows the handle and both targets, and releasing hides the handle. A release counts
 * as a plunge only after the pointer reached the upper target; reaching only the lower mark adds
 * nothing. When the count reaches the required number, onComplete fires with true and the handle
 * stays shown.
 */
using System;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using Object = UnityEngine.Object;

namespace Tests.TopLevel
{
    public class PlungeToilet_IOTests
    {
        [Fact]
        public void EachPullUpToTheUpperMarkAndReleaseIsAPlungeAndTheRequiredNumberUnclogsTheToilet()
        {
            var root = new GameObject("toilet");
            GameObject Child(string name) { var go = new GameObject(name); go.transform.SetParent(root.transform); return go; }
            var go = Frames.Inactive("plunge toilet");
            go.transform.SetParent(root.transform);
            go.AddComponent<AudioSource>();
            var plunger = new GameObject("plunger");
            plunger.transform.SetParent(go.transform);
            plunger.AddComponent<RectTransform>();
            plunger.AddComponent<DraggableTaskPanel.DraggableItem>();
            var panel = go.AddComponent<PlungeToilet_IO>();
            Set(panel, "mainFrame", Child("frame").AddComponent<RectTransform>());
            GameObject handle = Child("handle"), upper = Child("upper"), lower = Child("lower");
            Set(panel, "plungerHandle", handle);
            Set(panel, "upperTarget", upper);
            Set(panel, "lowerTarget", lower);
            Set(panel, "plungerSprite", Child("sprite").AddComponent<Image>());
            // Four plunger sprites and two sound clips are supplied so the panel has something to
            // show and play; their content is not checked.
            Set(panel, "plungerImages", new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() });
            Set(panel, "sfx", new[] { new AudioClip(), new AudioClip() });
            Set(panel, "animator", Child("animator").AddComponent<Animator>());
            Set(panel, "completedPanel", Child("completed"));
            // RandomRange is a non-public nested type, so reflection creates it. Setting minimum
            // and max both to 2 makes the required count fixed rather than random.
            Type range = typeof(PlungeToilet_IO).GetNestedType("RandomRange", System.Reflection.BindingFlags.NonPublic);
            object two = Activator.CreateInstance(range);
            Set(two, "minimum", (byte)2);
            Set(two, "max", (byte)2);
            Set(panel, "plungerRange", two);
            // Nullable, so the test can tell an event that never fired (null) from one that fired
            // with false.
            bool? completed = null;
            panel.onComplete += won => completed = won;
            try
            {
                go.SetActive(true);
                // The handle is hidden until the plunger is picked up.
                Assert.False(handle.activeSelf);

                // A pull that only reaches the lower mark counts nothing.
                panel.PickUpPlunger(plunger);
                Assert.True(handle.activeSelf && upper.activeSelf && lower.activeSelf);
                panel.EnterLowerTarget(lower);
                panel.ReleaseMouseButton();
                Assert.False(handle.activeSelf);
                // plungesAcquired is read by reflection because it is private.
                Assert.Equal(0, (int)Get(panel, "plungesAcquired"));

                panel.PickUpPlunger(plunger);
                panel.EnterUpperTarget(upper);
                panel.ReleaseMouseButton();
                Assert.Equal(1, (int)Get(panel, "plungesAcquired"));
                Assert.Null(completed);

                panel.PickUpPlunger(plunger);
                // Leaving a target before reaching the upper mark still lets this pull count, and
                // it is the second plunge, which meets the fixed requirement of two.
                panel.ExitTarget();
                panel.EnterUpperTarget(upper);
                panel.ReleaseMouseButton();
                Assert.True(completed);
                Assert.True(handle.activeSelf);
            }
            finally
            {
                Object.DestroyImmediate(root);
            }
        }
    }
}
