/*
 * Checks StuckButton's quit path through a MessageBox. Quit must show the box titled "Quit Not
 * Responding" with its yes button not interactable. Cancel must hide the box without requesting a
 * quit, and after a second Quit the yes button must request one. EngineLoop.QuitRequested records
 * the request and is reset in the finally block along with the created objects.
 */
using Managers.GameManagers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class StuckButtonTests
    {
        [Fact]
        public void TheStuckButtonAsksBeforeQuittingAndOnlyItsYesQuitsTheGame()
        {
            var game = new GameObject("game").AddComponent<GameManager>();
            var box = Frames.Inactive("message box");
            var messageBox = box.AddComponent<MessageBox>();
            TextMeshProUGUI Text(string name) { var t = new GameObject(name); t.transform.SetParent(box.transform); return t.AddComponent<TextMeshProUGUI>(); }
            Button Choice(string name) { var b = new GameObject(name); b.transform.SetParent(box.transform); return b.AddComponent<Button>(); }
            Set(messageBox, "titleText", Text("title"));
            Button yes = Choice("yes"), cancel = Choice("cancel");
            Set(messageBox, "button1", yes);
            Set(messageBox, "button2", cancel);
            box.SetActive(true); // the scene's box wakes (and registers) before it is hidden
            box.SetActive(false);
            var stuck = new GameObject("stuck").AddComponent<StuckButton>();
            try
            {
                stuck.Quit();
                Assert.True(box.activeSelf);
                Assert.Equal("Quit Not Responding", ((TextMeshProUGUI)Get(messageBox, "titleText")).text);
                Assert.False(yes.interactable);

                // onClick is invoked directly, which ignores the interactable flag, so yes can
                // still be clicked later even though it was shown non-interactable.
                cancel.onClick.Invoke();
                Assert.False(box.activeSelf);
                Assert.False(EngineLoop.QuitRequested);

                // A second Quit reopens the box so the yes path can be checked.
                stuck.Quit();
                yes.onClick.Invoke();
                Assert.True(EngineLoop.QuitRequested);
            }
            finally
            {
                EngineLoop.QuitRequested = false;
                Object.DestroyImmediate(stuck.gameObject);
                Object.DestroyImmediate(box);
                Object.DestroyImmediate(game.gameObject);
            }
        }
    }
}
