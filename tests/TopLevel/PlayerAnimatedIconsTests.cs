/*
 * Checks PlayerAnimatedIcons using a single animation clip for the Task icon, stored in a
 * SerializableDictionary keyed by icon. The clip type is a non-public nested type, so reflection
 * builds it. Playing Alert, which has no entry, must change nothing. Playing Task must enable the
 * renderer on the first sprite and move to another sprite once frames run. Both Stop and
 * deactivating the owning object must hide the renderer again.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Utilities;
using Xunit;
using static Tests.Fields;
using Icon = PlayerAnimatedIcons.AnimatedIcon;
using Object = UnityEngine.Object;

namespace Tests.TopLevel
{
    public class PlayerAnimatedIconsTests
    {
        [Fact]
        public void AnAssignedIconShowsAndAnimatesUntilStoppedOrDisabledAndAnUnassignedOneIsIgnored()
        {
            var go = new GameObject("icons");
            var renderer = new GameObject("task icon").AddComponent<SpriteRenderer>();
            // The renderer starts disabled, so the later enabled assertion shows that Play turned
            // it on.
            renderer.enabled = false;
            // Four 1x1 sprites with no texture; only their identity matters to the Same and
            // NotSame checks.
            Sprite[] frames = Enumerable.Range(0, 4).Select(i => Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero)).ToArray();
            Type clipType = typeof(PlayerAnimatedIcons).GetNestedType("AnimatedIconClip", BindingFlags.NonPublic);
            object clip = Activator.CreateInstance(clipType);
            clipType.GetField("animationRenderer").SetValue(clip, renderer);
            clipType.GetField("framerate").SetValue(clip, 10);
            clipType.GetField("sprites").SetValue(clip, frames);
            // The dictionary type is closed with MakeGenericType because the clip type is only
            // known at run time. Casting to the non-generic IDictionary lets its indexer take the
            // boxed clip.
            var animations = (IDictionary)Activator.CreateInstance(typeof(SerializableDictionary<,>).MakeGenericType(typeof(Icon), clipType));
            animations[Icon.Task] = clip;
            var icons = go.AddComponent<PlayerAnimatedIcons>();
            Set(icons, "animations", animations);
            try
            {
                icons.Play(Icon.Alert);
                icons.Play(Icon.Task);
                Assert.True(renderer.enabled);
                Assert.Same(frames[0], renderer.sprite);
                // Twenty frames give the 10-per-second clip time to leave the first sprite.
                EngineLoop.Run(20);
                Assert.NotSame(frames[0], renderer.sprite);

                icons.Stop(Icon.Task);
                Assert.False(renderer.enabled);
                icons.Play(Icon.Task);
                // Task is playing again here, so the next assertion shows that deactivation hides
                // a running icon, not one that was already stopped.
                go.SetActive(false);
                Assert.False(renderer.enabled);
            }
            finally
            {
                Object.DestroyImmediate(go);
                // The renderer sits on its own GameObject, not under go, so it needs its own
                // destroy.
                Object.DestroyImmediate(renderer.gameObject);
            }
        }
    }
}
