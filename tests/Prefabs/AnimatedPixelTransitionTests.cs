/*
 * Builds AnimatedPixelTransition components on an Image with the Pixel Transition material, a 0.1
 * second duration and linear forward and reverse curves. It then plays them and reads the
 * material's _Progress, the image's raycastTarget and the finished event. Make wires every field
 * by reflection. The facts cover a forward run, a single finished call, a reverse run and how the
 * reverse sprite is chosen from AnimatedPixelTransitionData.
 */
using Prefabs.UI.Task_Panels.Arcade;
using UnityEngine;
using UnityEngine.UI;
using Utilities;
using Xunit;
using static Tests.Fields;
using EAnimation = AnimatedPixelTransitionData.EAnimation;

namespace Tests.Prefabs
{
    public class AnimatedPixelTransitionTests
    {
        /// <summary>
        /// The forward curve runs from 0 to 1 and the reverse from 1 to 0, so a finished forward
        /// run ends at progress 1 and a reverse one at 0.
        /// </summary>
        static AnimatedPixelTransition Make(out Image image, AnimatedPixelTransitionData data, EAnimation animation, bool random)
        {
            var go = new GameObject("transition");
            image = go.AddComponent<Image>();
            image.material = new Material(Shader.Find("Pixel Transition"));
            var transition = go.AddComponent<AnimatedPixelTransition>();
            Set(transition, "transitionImage", image);
            Set(transition, "transitionData", data);
            Set(transition, "transitionAnimation", animation);
            Set(transition, "useRandomAnimation", random);
            Set(transition, "transitionDuration", 0.1f);
            Set(transition, "transitionCurve", AnimationCurve.Linear(0, 0, 1, 1));
            Set(transition, "transitionReverseCurve", AnimationCurve.Linear(0, 1, 1, 0));
            return transition;
        }

        [Fact]
        public void APlayedTransitionRaisesProgressOverItsDurationThenReleasesClicksAndTellsItsListeners()
        {
            var transition = Make(out Image image, ScriptableObject.CreateInstance<AnimatedPixelTransitionData>(), EAnimation.Simple, false);
            bool finished = false;
            transition.OnTransitionAnimationFinished += () => finished = true;

            transition.Play();
            // Two frames fall short of the 0.1 second duration, so progress must lie strictly
            // between its ends while the image still takes raycasts.
            EngineLoop.Run(2);
            float midway = image.material.GetFloat("_Progress");
            Assert.InRange(midway, 0.01f, 0.99f);
            Assert.True(image.raycastTarget);
            Assert.False(finished);

            // Ten more frames run past the end: the listener has fired, clicks pass through again
            // and the component has turned itself off.
            EngineLoop.Run(10);
            Assert.True(finished);
            Assert.False(image.raycastTarget);
            Assert.False(transition.enabled);
            Assert.Equal(1f, image.material.GetFloat("_Progress"));
        }

        [Fact]
        public void ATransitionThatRunsToItsEndTellsItsListenersOnce()
        {
            var transition = Make(out Image image, ScriptableObject.CreateInstance<AnimatedPixelTransitionData>(), EAnimation.Simple, false);
            int finished = 0;
            transition.OnTransitionAnimationFinished += () => finished++;

            transition.Play();
            // Twelve frames outlast the run by several, so a second call would show in the count.
            EngineLoop.Run(12);
            Assert.Equal(1, finished);
        }

        [Fact]
        public void AReverseTransitionThatRunsToItsEndKeepsItsEndProgress()
        {
            var data = ScriptableObject.CreateInstance<AnimatedPixelTransitionData>();
            data.textures = new SerializableDictionary<EAnimation, AnimatedPixelTransitionData.AnimationData>
            {
                [EAnimation.Cone] = new() { sprite = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero), useAsRandom = false },
            };
            var transition = Make(out Image image, data, EAnimation.Cone, false);

            // Played in reverse with a Cone sprite present in the data, so the run goes ahead.
            transition.Play(true);
            EngineLoop.Run(12);
            Assert.False(transition.enabled);
            Assert.Equal(0f, image.material.GetFloat("_Progress"));
        }

        [Fact]
        public void InReverseTheSpriteComesFromTheDataAndWithoutOneNothingPlays()
        {
            var data = ScriptableObject.CreateInstance<AnimatedPixelTransitionData>();
            Sprite cone = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero), radial = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero);
            data.textures = new SerializableDictionary<EAnimation, AnimatedPixelTransitionData.AnimationData>
            {
                [EAnimation.Cone] = new() { sprite = cone, useAsRandom = false },
                [EAnimation.Radial] = new() { sprite = radial, useAsRandom = true },
            };

            // The reverse run starts from the reverse curve's 1; with a last-frame deltaTime of
            // 0.02 over 0.1 seconds, the first step gives 0.8.
            Make(out Image named, data, EAnimation.Cone, false).Play(true);
            Assert.Same(cone, named.sprite);
            // The coroutine takes its first step at once, with the last frame's deltaTime (0 before any frame).
            Assert.Equal(1f - Time.deltaTime / 0.1f, named.material.GetFloat("_Progress"), 4);
            Assert.True(named.raycastTarget);

            // With random on, Radial, the only entry marked useAsRandom, is picked over the named
            // Cone.
            Make(out Image picked, data, EAnimation.Cone, true).Play(true);
            Assert.Same(radial, picked.sprite);

            // Losange has no entry in the data, so Play leaves no sprite, does not block clicks
            // and disables the component.
            var missing = Make(out Image none, data, EAnimation.Losange, false);
            missing.Play(true);
            Assert.Null(none.sprite);
            Assert.False(none.raycastTarget);
            Assert.False(missing.enabled);
        }
    }
}
