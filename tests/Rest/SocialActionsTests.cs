using System.Linq;
using Handlers.GameHandlers;
using Tests.Match;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

namespace Tests.Rest
{
    /// <summary>The match's social actions, from the start: Ctrl+Shift with F1 to F4 hide and show names, canvases, the player.</summary>
    public class SocialActionsTests
    {
        static void Combo(string key)
        {
            InputQueue.Press("<Keyboard>/leftCtrl");
            InputQueue.Press("<Keyboard>/leftShift");
            HostRun.Press(key);
            InputQueue.Release("<Keyboard>/leftCtrl");
            InputQueue.Release("<Keyboard>/leftShift");
            EngineLoop.RunFrame();
        }

        static void Rest()
        {
            for (int i = 0; i < 40; i++) EngineLoop.RunFrame();
        }

        [Fact]
        public void TheHotkeysHideAndShowTheNamesTheCanvasesAndThePlayerOncePerPress()
        {
            using var stage = new MatchStage();
            TMPro.TMP_Text name = stage.Local.GetComponent<PlayerNameTextRefs>().NameText;
            SpriteRenderer body = stage.Local.GetComponent<SpriteRenderer>();
            Canvas[] canvases = Object.FindObjectsOfType<Canvas>();
            Assert.NotEmpty(canvases);

            // F1 alone (no Ctrl+Shift) does nothing.
            HostRun.Press("<Keyboard>/f1");
            Assert.True(name.enabled);

            // Ctrl+Shift+F1 hides the names; pressed again within the cooldown, it is ignored; after it, shows them.
            Combo("<Keyboard>/f1");
            Assert.False(name.enabled);
            Combo("<Keyboard>/f1");
            Assert.False(name.enabled);
            Rest();
            Combo("<Keyboard>/f1");
            Assert.True(name.enabled);
            Rest();

            // F2 the canvases, F3 the local player.
            Combo("<Keyboard>/f2");
            Assert.All(canvases, canvas => Assert.False(canvas.enabled));
            Rest();
            Combo("<Keyboard>/f3");
            Assert.False(body.enabled);
            Rest();

            // F4: not all hidden (the names show), so all hide; again, all show.
            Combo("<Keyboard>/f4");
            Assert.False(name.enabled);
            Assert.False(body.enabled);
            Assert.All(canvases, canvas => Assert.False(canvas.enabled));
            Rest();
            Combo("<Keyboard>/f4");
            Assert.True(name.enabled);
            Assert.True(body.enabled);
            Assert.All(canvases, canvas => Assert.True(canvas.enabled));
            // (The start-up's own late errors, if the room came before it filled the menu's filters, are the start's tests' to judge.)
            Assert.DoesNotContain(stage.Errors, error => error.Contains(nameof(SocialActions)));
        }
    }
}
