/*
 * Drives the higher-or-lower card panel through a wrong guess and then a right one. The panel is
 * built inactive under a TaskPanelUI frame, its private card array is filled through reflection,
 * and activating it deals a current card and a hidden card. The test reads both indices to know
 * which button is right. A wrong guess reports false and posts a message through the frame, then
 * the panel hides itself; reactivating it deals again, and a right guess reports true after a
 * delay.
 */
using System;
using System.Reflection;
using Prefabs.UI.Task_Panels.Carnival;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.Prefabs
{
    public class HigherLowerCardTests
    {
        [Fact]
        public void TheRightGuessKeepsThePanelOpenAWrongOneFailsItWithTheMessage()
        {
            var frame = new GameObject("frame").AddComponent<TaskPanelUI>();
            var go = new GameObject("cards");
            // The object stays inactive while its fields are set, so the panel's start-up code
            // runs only when activation finds them in place.
            go.SetActive(false);
            go.transform.SetParent(frame.transform);
            go.AddComponent<AudioSource>();
            var panel = go.AddComponent<HigherLowerCard_IO>();
            // Card is a non-public nested type, so the array and each card are made through
            // reflection; every card gets an Image with a "back" child.
            Type cardType = typeof(HigherLowerCard_IO).GetNestedType("Card", BindingFlags.NonPublic);
            Array cards = Array.CreateInstance(cardType, 12);
            for (int i = 0; i < 12; i++)
            {
                var image = new GameObject("card" + i, typeof(RectTransform)).AddComponent<Image>();
                new GameObject("back", typeof(RectTransform)).transform.SetParent(image.transform);
                object card = Activator.CreateInstance(cardType);
                cardType.GetField("cardImage").SetValue(card, image);
                cards.SetValue(card, i);
            }
            Set(panel, "cards", cards);
            Set(panel, "cardIcons", new Sprite[12]);
            Set(panel, "cardMarker", new GameObject("marker", typeof(RectTransform)).AddComponent<Image>());
            // Null means OnComplete has not fired yet; the handler stores the reported result.
            bool? done = null;
            panel.OnComplete += ok => done = ok;
            go.SetActive(true);

            // Card i has rank i, so the face-down card is higher exactly when its index is.
            bool hiddenIsHigher = (int)Get(panel, "hiddenCardIndex") > (int)Get(panel, "currentCardIndex");
            if (hiddenIsHigher) panel.HigherButtonHit(); else panel.LowerButtonHit();
            Assert.Null(done);

            if (hiddenIsHigher) panel.LowerButtonHit(); else panel.HigherButtonHit();
            Assert.False(done);
            Assert.Equal("Sorry, you're wrong!", frame.LocalizedMessageSecondary);
            // Thirty frames after the failure, the panel has switched itself off.
            EngineLoop.Run(30);
            Assert.False(go.activeSelf);

            // Dealt again, a right guess completes the task a second later.
            go.SetActive(true);
            hiddenIsHigher = (int)Get(panel, "hiddenCardIndex") > (int)Get(panel, "currentCardIndex");
            if (hiddenIsHigher) panel.HigherButtonHit(); else panel.LowerButtonHit();
            // Completion lands between 0.5 s and 1.1 s after the guess, so it is checked on both
            // sides.
            Frames.Wait(0.5f);
            Assert.False(done);
            Frames.Wait(0.6f);
            Assert.True(done);
        }
    }
}
