/*
 * Checks TranslationReloadScene's transition. After StartTransition, the object waits about a
 * tenth of a second, reloads the first loaded scene, and calls the given callback once. The test
 * records the active scene and the name of scene 0 beforehand, then checks afterward that a new
 * scene instance with that name is active and that the reload object is gone with the old scene.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.TopLevel
{
    public class TranslationReloadSceneTests
    {
        [Fact]
        public void AStartedTransitionReloadsTheFirstSceneAfterATenthOfASecondAndCallsBack()
        {
            var events = new GameObject("event system").AddComponent<EventSystem>();
            var reload = new GameObject("reload").AddComponent<TranslationReloadScene>();
            // One frame lets the new objects start before the transition begins.
            EngineLoop.RunFrame();
            Scene before = SceneManager.GetActiveScene();
            string first = SceneManager.GetSceneAt(0).name;
            int called = 0;
            reload.StartTransition(() => called++);
            EngineLoop.RunFrame();
            // The callback has not run after a single frame, so the reload is delayed.
            Assert.Equal(0, called);

            Frames.Wait(0.15f);
            Assert.Equal(1, called);
            // The active scene is a new instance but carries the first scene's name, so that scene
            // was reloaded.
            Assert.NotEqual(before, SceneManager.GetActiveScene());
            Assert.Equal(first, SceneManager.GetActiveScene().name);
            // Unity's overloaded equality makes a destroyed object compare equal to null, so this
            // shows the object went with the scene.
            Assert.True(reload == null);
        }
    }
}
