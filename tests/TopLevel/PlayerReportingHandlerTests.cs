/*
 * Drives PlayerReportingHandler through a reporting panel built by hand: three option toggles, a
 * TMP note field, a plain confirm button and a modular confirm button, all under one root.
 * OpenPanel caches the reported uid and moves the root to x = -3000. A second OpenPanel while the
 * panel is open leaves the first uid in place. Opening the block panel resets the chosen option
 * and the note. CheckBlockSubmission enables both confirm buttons only when an option is toggled
 * and the note is five to a hundred characters, cutting longer text to 100. ClosePanel clears the
 * uid and later deactivates the handler object.
 */
using System.Linq;
using Assets.Scripts.Objects.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class PlayerReportingHandlerTests
    {
        [Fact]
        public void TheReportPanelOpensForOnePlayerAtATimeAndItsConfirmWaitsForAnOptionAndANoteOfFiveToAHundredCharacters()
        {
            // OpenPanel moves this root, and every part hangs under it, so the single destroy in
            // finally removes everything.
            var root = new GameObject("ReportingPanel(Clone)");
            // The handler object stays inactive until its serialized fields are set, and is only
            // activated just before the test body runs.
            var go = Frames.Inactive("reporting");
            go.transform.SetParent(root.transform);
            var handler = go.AddComponent<PlayerReportingHandler>();
            go.AddComponent<TweenHandler>();
            GameObject Child(string name) { var c = new GameObject(name); c.transform.SetParent(root.transform); return c; }
            var blockPanel = Child("block panel");
            blockPanel.SetActive(false);
            BlockOptionToggle[] options = Enumerable.Range(0, 3).Select(i =>
            {
                var option = Child("option" + i);
                option.AddComponent<Button>();
                var toggle = option.AddComponent<BlockOptionToggle>();
                toggle.toggle = option.AddComponent<Toggle>();
                return toggle;
            }).ToArray();
            var note = Child("note").AddComponent<TMP_InputField>();
            var confirm = Child("confirm").AddComponent<Button>();
            var modular = UIParts.ModularButton("confirm look");
            modular.transform.SetParent(root.transform);
            Set(handler, "blockPanel", blockPanel);
            Set(handler, "blockOptionToggles", options);
            Set(handler, "blockNote", note);
            Set(handler, "blockConfirmButton", confirm);
            Set(handler, "blockConfirmModularButton", modular);
            Set(handler, "loadingPanel", Child("loading"));
            go.SetActive(true);
            try
            {
                handler.OpenPanel("uid-1", "Goose", "friend-1", Child("caller"));
                Assert.True(handler.IsOpen());
                Assert.Equal(new Vector3(-3000f, 0f, 0f), root.transform.localPosition);
                handler.OpenPanel("uid-2", "Duck", "friend-2", Child("caller 2"));
                // The second open came while the panel was already open, so the cached uid must
                // still be the first player's.
                Assert.Equal("uid-1", Get(handler, "cachedUID"));

                // The option and note are dirtied first, so the assertions after SetBlockPanel
                // show that it resets them.
                options[1].SetToggled(true);
                note.text = "noisy";
                handler.SetBlockPanel(true);
                Assert.True(blockPanel.activeSelf);
                Assert.False(options[1].isToggled);
                Assert.Equal("", note.text);
                Assert.False(confirm.interactable);

                options[2].SetToggled(true);
                // "rude" has four characters, one short of the five-character minimum, so confirm
                // stays off even with option 2 ticked.
                note.text = "rude";
                handler.CheckBlockSubmission();
                Assert.False(confirm.interactable);
                // 120 characters exceed the limit; the check is expected to cut the text to 100
                // and then accept it.
                note.text = new string('x', 120);
                handler.CheckBlockSubmission();
                Assert.Equal(100, note.text.Length);
                Assert.True(confirm.interactable);
                Assert.True(modular.interactable);
                // Unticking the only chosen option turns confirm off again, even though the note
                // is valid.
                options[2].SetToggled(false);
                handler.CheckBlockSubmission();
                Assert.False(confirm.interactable);

                handler.ClosePanel();
                Assert.Null(Get(handler, "cachedUID"));
                // The wait covers the closing delay, after which the handler object is expected to
                // be inactive.
                Frames.Wait(0.3f);
                Assert.False(go.activeSelf);
            }
            finally
            {
                Object.DestroyImmediate(root);
            }
        }
    }
}
