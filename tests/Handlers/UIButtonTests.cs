/*
 * Tests the hold behaviour of UIButton, with listeners recording every value sent through onHeld
 * and onReleased. A held button fills its gauge frame by frame and releases itself once
 * MaxHoldTime is reached. After that it sends no more held events. A non-interactable button
 * ignores a hold, and a release right after a hold starts reports 0.
 */
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Handlers
{
    public class UIButtonTests
    {
        private static (UIButton, List<float> held, List<float> released) HoldButton(float maxHoldTime)
        {
            var go = new GameObject("hold button");
            // The object stays inactive until the events, gauge and hold time are set, so the
            // button's start-up sees them all. One frame then runs after activation.
            go.SetActive(false);
            go.AddComponent<Button>();
            var button = go.AddComponent<UIButton>();
            button.holdGaugeImage = new GameObject("gauge").AddComponent<Image>();
            button.onHeld = new FloatUnityEvent();
            button.onReleased = new FloatUnityEvent();
            var held = new List<float>();
            var released = new List<float>();
            button.onHeld.AddListener(held.Add);
            button.onReleased.AddListener(released.Add);
            button.MaxHoldTime = maxHoldTime;
            go.SetActive(true);
            EngineLoop.RunFrame();
            return (button, held, released);
        }

        [Fact]
        public void AHeldButtonFillsItsGaugeAndLetsGoByItselfOnceTheHoldTimeIsReached()
        {
            var (button, held, released) = HoldButton(0.1f);
            try
            {
                button.TriggerHold();
                EngineLoop.RunFrame();
                Assert.True(button.IsHeld);
                Assert.InRange(button.holdGaugeImage.fillAmount, 0.1f, 0.2f);

                EngineLoop.Run(10);
                Assert.False(button.IsHeld);
                Assert.False(button.IsButtonPressed);
                Assert.Equal(0f, button.holdGaugeImage.fillAmount);
                // At least six held events arrive before the hold completes, and the last value is
                // at least 0.1. Exactly one release follows.
                Assert.True(held.Count >= 6 && held[^1] >= 0.1f);
                Assert.Single(released);
                held.Clear();
                EngineLoop.Run(3);
                Assert.Empty(held);
            }
            finally
            {
                Object.DestroyImmediate(button.holdGaugeImage.gameObject);
                Object.DestroyImmediate(button.gameObject);
            }
        }

        [Fact]
        public void AnUninteractableButtonCannotBeHeldAndAReleaseBeforeAnyHoldIsAFailedAttempt()
        {
            var (button, held, released) = HoldButton(1f);
            try
            {
                button.Interactable = false;
                button.TriggerHold();
                EngineLoop.RunFrame();
                Assert.False(button.IsButtonPressed);
                Assert.Empty(held);

                button.Interactable = true;
                button.TriggerHold();
                button.ReleaseHold();
                // Releasing before any frame has passed reports 0 through onReleased. It also ends
                // the hold, so the next frame adds no held events.
                Assert.Equal(new[] { 0f }, released);
                EngineLoop.RunFrame();
                Assert.Empty(held);
            }
            finally
            {
                Object.DestroyImmediate(button.holdGaugeImage.gameObject);
                Object.DestroyImmediate(button.gameObject);
            }
        }
    }
}
