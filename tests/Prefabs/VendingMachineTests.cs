/*
 * Builds a vending-machine panel from bare components wired by reflection, lets the engine loop
 * idle it until its error shows, then shakes it until the bread appears. The shared AudioManager
 * gets an AudioSource as sfxSource before the panel is built.
 */
using Prefabs.UI.Task_Panels;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.Prefabs
{
    public class VendingMachineTests
    {
        /// <summary>
        /// Creates a fresh object named after the field, adds a T, stores it in that field of the
        /// panel and returns it, so the test can tune or inspect it.
        /// </summary>
        static T Part<T>(VendingMachine panel, string field) where T : Component
        {
            var part = new GameObject(field).AddComponent<T>();
            Set(panel, field, part);
            return part;
        }

        [Fact]
        public void IdleShowsTheErrorAndShakingTo100DispensesOnceAndClosesAsDone()
        {
            AudioManager.Instance.sfxSource = AudioManager.Instance.gameObject.AddComponent<AudioSource>();
            var go = new GameObject("vending");
            go.SetActive(false);
            go.AddComponent<AudioSource>();
            var panel = go.AddComponent<VendingMachine>();
            var error = Part<TextMeshProUGUI>(panel, "errorImage");
            var button = Part<Button>(panel, "shakeButton");
            Part<Slider>(panel, "progressBar").maxValue = 100;
            Part<Image>(panel, "sliderColor");
            var bread = new GameObject("bread");
            Set(panel, "bread", bread);
            Set(panel, "sliderColors", new Color[6]);
            Set(panel, "shakeSFX", new[] { new AudioClip { name = "shake" }, new AudioClip { name = "dispense" } });
            Set(panel, "difficulty", 1f);
            bool? done = null;
            panel.OnComplete += ok => done = ok;
            go.SetActive(true);

            // 160 idle frames with no shakes are the window in which the error must become
            // visible.
            EngineLoop.Run(160);
            Assert.True(error.gameObject.activeSelf);

            int shakes = 0;
            while (!bread.activeSelf && shakes++ < 2000) panel.ShakeShakeShake();
            Assert.False(error.gameObject.activeSelf);
            Assert.True(bread.activeSelf);
            Assert.False(button.enabled);
            Assert.True(done);

            // 30 more frames give the panel time to deactivate its own object.
            EngineLoop.Run(30);
            Assert.False(go.activeSelf);
        }
    }
}
